// Stand-in for MvvmCross 3's main-thread dispatcher contract (Cirrious.CrossCore.Core); the
// platform's view layer implements it.
using System;

namespace Cirrious.CrossCore.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action);
    }
}
