namespace FCU_Updater.Classes
{
    /// <summary>
    /// The "Phase n/m" counter of one upload, restore or backup run. Phase starts at 1; a retry pass
    /// adds a phase to both counters. While an operation runs its own backups, the block flag keeps
    /// those backups from changing the count.
    /// </summary>
    public class UploadDownloadPhases
    {
        public bool BlockIncrementWhileBackupCalledFromOtherMethod { get; set; }

        public int CountPhase { get; set; }

        public int Phase { get; private set; }

        public UploadDownloadPhases()
        {
            Phase = 1;
            CountPhase = 1;
        }

        public void IncrementPhase()
        {
            Phase++;
        }

        public void IncrementPhaseAndCountPhase()
        {
            Phase++;
            CountPhase++;
        }
    }
}
