/*
 * Holds one validation outcome: a valid flag, a caption and message text.
 */
namespace QUAVOVEX.Mepo.DesktopManager.BLL
{
    public class ValidationWarning
    {
        public bool IsValid { get; set; }

        public string ValidationCaption { get; set; }

        public string ValidationMessage { get; set; }
    }
}
