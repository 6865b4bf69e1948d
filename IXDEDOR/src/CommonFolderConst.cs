/*
 * Named integer folder codes that are neither consecutive nor ordered, so callers should rely on
 * the names.
 */
namespace IXDEDOR {
    public enum CommonFolderConst {
        SystemFolder = 37,
        K3HomeFolder = 255,
        TempFolder = 254,
        WindowsFolder = 36,
        DesktopFolder = 0,
        StartupFolder = 7,
    }
}
