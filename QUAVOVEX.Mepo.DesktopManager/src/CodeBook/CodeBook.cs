namespace QUAVOVEX.Mepo.DesktopManager.CodeBook
{
}
