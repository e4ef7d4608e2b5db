// Stand-in for the maker's message processor, which cannot be had here: it takes the messages that
// MsiInterop (the Windows Installer stand-in) sends while a package runs.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace Intuit.Ctg.Esd.Core.Specific.Installation
{
    /// <summary>
    /// The installer's message handler for one package: turns its messages into events, and answers
    /// them with cancel or holds them while paused.
    /// </summary>
    public class MsiMessageProcessor : IDisposable
    {
        private const uint MessageFilter = (uint)(MsiInterop.MsiInstallLogMode.Error | MsiInterop.MsiInstallLogMode.FilesInUse | MsiInterop.MsiInstallLogMode.ActionStart | MsiInterop.MsiInstallLogMode.Progress);

        private readonly MsiInterop.INSTALLUI_HANDLER m_handler;
        private readonly MsiInterop.INSTALLUI_HANDLER m_previousHandler;
        private readonly ManualResetEvent m_running = new ManualResetEvent(true);
        private volatile bool m_cancel;
        private int m_progressTotal;
        private int m_progressDone;
        private string m_description = string.Empty;

        public event EventHandler<MsiProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<FilesInUseDetectedEventArgs> FilesInUseDetected;

        /// <param name="ownerWindow">The window that owns the installer's own dialogs.</param>
        public MsiMessageProcessor(IntPtr ownerWindow)
        {
            m_handler = HandleMessage;
            m_previousHandler = MsiInterop.MsiSetExternalUI(m_handler, MessageFilter, ownerWindow);
        }

        /// <summary>
        /// The error the installer reported last, null when it reported none.
        /// </summary>
        public MsiException LastInstallerException { get; private set; }

        /// <summary>
        /// Holds the installer at its next message until ResumeAsync or CancelAsync.
        /// </summary>
        public void PauseAsync()
        {
            m_running.Reset();
        }

        public void ResumeAsync()
        {
            m_running.Set();
        }

        /// <summary>
        /// The installer's next message is answered with cancel, and it rolls back.
        /// </summary>
        public void CancelAsync()
        {
            m_cancel = true;
            m_running.Set();
        }

        public void PublishFinalUpdate()
        {
            OnProgressChanged(100);
        }

        public void Dispose()
        {
            MsiInterop.MsiSetExternalUI(m_previousHandler, MessageFilter, IntPtr.Zero);
        }

        private int HandleMessage(IntPtr context, uint messageType, string message)
        {
            m_running.WaitOne();
            if (m_cancel)
                return MsiInterop.IDCANCEL;

            switch (messageType & 0xFF000000)
            {
                case MsiInterop.INSTALLMESSAGE_ACTIONSTART:
                    // "Action 10:12:01: InstallFiles. Copying new files" gives "Copying new files".
                    int descriptionStart = message.IndexOf(". ", StringComparison.Ordinal);
                    m_description = descriptionStart < 0 ? message : message.Substring(descriptionStart + 2);
                    break;

                case MsiInterop.INSTALLMESSAGE_PROGRESS:
                    // "1: 0 2: 5" resets the total to 5 ticks; "1: 2 2: 1" moves one tick on.
                    var fields = new Dictionary<string, int>();
                    foreach (Match match in Regex.Matches(message, @"(\d+): (-?\d+)"))
                        fields[match.Groups[1].Value] = int.Parse(match.Groups[2].Value);
                    if (fields["1"] == 0)
                    {
                        m_progressTotal = fields["2"];
                        m_progressDone = 0;
                    }
                    else if (fields["1"] == 2)
                    {
                        m_progressDone += fields["2"];
                    }
                    OnProgressChanged(m_progressTotal > 0 ? m_progressDone * 100 / m_progressTotal : 0);
                    break;

                case MsiInterop.INSTALLMESSAGE_ERROR:
                    Match code = Regex.Match(message, @"^Error (\d+)");
                    LastInstallerException = new MsiException(code.Success ? uint.Parse(code.Groups[1].Value) : MsiInterop.ERROR_INSTALL_FAILURE, message, false);
                    break;

                case MsiInterop.INSTALLMESSAGE_FILESINUSE:
                    EventHandler<FilesInUseDetectedEventArgs> filesInUse = FilesInUseDetected;
                    if (filesInUse != null)
                        filesInUse(this, new FilesInUseDetectedEventArgs(message));
                    break;
            }
            return MsiInterop.IDOK;
        }

        private void OnProgressChanged(int percentage)
        {
            EventHandler<MsiProgressChangedEventArgs> handler = ProgressChanged;
            if (handler != null)
                handler(this, MsiProgressChangedEventArgs.GetStaticProgressChangedEventArgs(m_description, InstallProgressChangedEventArgs.ProgressDirection.Forward, percentage, null, false));
        }
    }
}
