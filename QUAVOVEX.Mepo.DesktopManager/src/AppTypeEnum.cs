/*
 * Declares two application kinds with explicit stored values: Standard is 10 and Special is 20.
 */
using QUAVOVEX.Db.Mepo;

namespace QUAVOVEX.Mepo.DesktopManager
{
    public enum AppTypeEnum
    {
        Standard = 10,
        Special = 20
    }
}
