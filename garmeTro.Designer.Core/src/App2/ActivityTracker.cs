namespace App2
{
    /// <summary>
    /// Counts the activities that are running; a composite command opens one for each run.
    /// </summary>
    public class ActivityTracker
    {
        public int OpenActivities { get; private set; }

        public void BeginActivity()
        {
            OpenActivities++;
        }

        public void EndActivity()
        {
            OpenActivities--;
        }
    }
}
