/*
 * Collapses bursts of submitted sender and argument pairs into one delivery. Each Submit that
 * passes the optional filter overwrites the pending pair and restarts a one-shot timer, so
 * Requested fires once with the latest pair after no Submit has come for the delay. The timer
 * callback takes and clears the pair under a lock on the instance, then raises Requested on the
 * timer thread or through the main-thread dispatcher resolved at construction.
 */
using System;
using System.Threading;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
namespace App2
{
public class Debouncer<TArgs> where TArgs:class
{
private readonly int delay;
private readonly bool dispatchOnMainThread;
private readonly Func<object, TArgs, bool> filter;

private Timer timer;

private object pendingSender;
private TArgs pendingArgs;
private bool pending;

private IMvxMainThreadDispatcher dispatcher;

public Debouncer(int delay, bool dispatchOnMainThread = true):this(delay, null, dispatchOnMainThread) {}
public Debouncer(int delay, Func<object, TArgs, bool> filter, bool dispatchOnMainThread = true)
{
this.delay = delay;
this.filter = filter; this.dispatchOnMainThread = dispatchOnMainThread;
dispatcher = Mvx.Resolve<IMvxMainThreadDispatcher>();}

public event Action<object, TArgs> Requested;
public void Submit(object sender, TArgs args)
{
if(filter!=null && !filter(sender, args))return;
lock(this)
{
pendingSender=sender;
pendingArgs=args;
pending=true;
}
if(timer==null)
{
timer=new Timer(OnTimerElapsed, null, delay, Timeout.Infinite);
return;
}
// Restarting the wait means that with a delay of 300 and submits at 0, 100 and 200, the timer
// fires near 500 and delivers only the third pair.
timer.Change(delay, Timeout.Infinite);}
private void OnTimerElapsed(object state)
{
object sender;
TArgs args;
lock(this)
{
// A Submit that stored its pair just before this callback ran has already been delivered here, so
// the timer it re-armed finds nothing pending and delivers nothing.
if(!pending)return;
sender=pendingSender;
args=pendingArgs;
pendingSender=null;
pendingArgs=null;
pending=false;
}
if(dispatchOnMainThread)
{
// Requested is read when the dispatcher runs the action, so handlers present at that moment are
// the ones called.
dispatcher.RequestMainThreadAction(() => { if(Requested!=null)Requested(sender, args); });
return;
}
if(Requested!=null)Requested(sender, args); }}
}
