// Stand-in for the progress types of the maker's installation library, which cannot be had here.
using System;
using System.ComponentModel;

namespace Intuit.Ctg.Esd.Core.Specific.Installation
{
    public class InstallProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public enum ProgressDirection
        {
            Forward,
            Backward,
        }

        public InstallProgressChangedEventArgs(ProgressDirection direction, int progressPercentage, object userState)
            : base(progressPercentage, userState)
        {
            Direction = direction;
        }

        public ProgressDirection Direction { get; private set; }
    }

    public class MsiProgressChangedEventArgs : InstallProgressChangedEventArgs
    {
        private MsiProgressChangedEventArgs(string description, ProgressDirection direction, int progressPercentage, object userState, bool waitingForInstallerService)
            : base(direction, progressPercentage, userState)
        {
            Description = description;
            WaitingForInstallerService = waitingForInstallerService;
        }

        /// <summary>
        /// The installer's description of the action that runs.
        /// </summary>
        public string Description { get; private set; }

        public bool WaitingForInstallerService { get; private set; }

        /// <summary>
        /// Progress that stands at a given value rather than following the installer's ticks.
        /// </summary>
        public static MsiProgressChangedEventArgs GetStaticProgressChangedEventArgs(string description, ProgressDirection direction, int progressPercentage, object userState, bool waitingForInstallerService)
        {
            return new MsiProgressChangedEventArgs(description, direction, progressPercentage, userState, waitingForInstallerService);
        }
    }

    /// <summary>
    /// The installer reported files that other programs hold open.
    /// </summary>
    public class FilesInUseDetectedEventArgs : EventArgs
    {
        public FilesInUseDetectedEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
