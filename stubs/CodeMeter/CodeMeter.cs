// Stand-in for the CodeMeter licence service's .NET API (assembly CodeMeter). The real service and
// its dongles can't be had here. This stands for a licence server, so it always refuses: every
// access gives no handle, and nothing makes it grant a licence. Only the members the setup calls.
namespace CodeMeter
{
    /// <summary>Where an access looks for the licence.</summary>
    public enum CmAccessOption
    {
        LocalLan
    }

    /// <summary>The parameters of one licence access.</summary>
    public class CmAccess
    {
        public enum Option
        {
            NoUserLimit
        }

        public Option Ctrl { get; set; }

        public uint FirmCode { get; set; }

        public uint ProductCode { get; set; }
    }

    /// <summary>A handle to an open licence access.</summary>
    public class HCMSysEntry
    {
    }

    public class Api
    {
        /// <summary>Opens an access to the licence the parameters name: always refused, no handle.</summary>
        public HCMSysEntry CmAccess(CmAccessOption option, CmAccess access)
        {
            return null;
        }

        /// <summary>Releases an access; false when there is no handle to release.</summary>
        public bool CmRelease(HCMSysEntry entry)
        {
            return entry != null;
        }
    }
}
