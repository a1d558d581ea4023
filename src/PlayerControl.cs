using System.Windows.Forms;
using System.Runtime.CompilerServices;
using WMPLib;
using WMPRemote;

namespace HyperLyrics
{
    abstract public class PlayerControl
    {
        /// <summary>
        /// Play-state codes returned by GetPlayStatus; NO_STATUS covers any state outside stopped,
        /// playing and paused.
        /// </summary>
        public const int STOPPED = 0;
        public const int PLAYING = 1;
        public const int PAUSED = 2;
        public const int NO_STATUS = -1;

        abstract public bool Stop();
        abstract public bool Play();
        abstract public string GetTitle();
        abstract public bool IsPlayerRunning();
        abstract public bool supportsPlayStatus
        {
            get;
        }
        abstract public int GetPlayStatus();
        abstract public double GetPlayTime();
        abstract public void CleanUp();

        /// <summary>
        /// This static hides rather than overrides, so callers through the base type always get
        /// false.
        /// </summary>
        public static bool IsPlayerRunningStatic()
        {
            return false;
        }
    }
}
