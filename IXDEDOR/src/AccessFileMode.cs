/*
 * Integer file-access modes taken by GlobalsClass's file and text stream factories.
 */
namespace IXDEDOR {
    public enum AccessFileMode {
        ReadMode = 1,
        WriteMode = 2,
        AppendMode = 6,
    }
}
