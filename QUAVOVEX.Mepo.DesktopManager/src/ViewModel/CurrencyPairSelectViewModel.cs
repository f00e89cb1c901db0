namespace QUAVOVEX.Mepo.DesktopManager.ViewModel
{
    using System.Collections.Generic;
    using QUAVOVEX.Db.Mepo;

    /// <summary>
    /// The currencies of a conversion's two services, and the pair chosen from them.
    /// </summary>
    public class CurrencyPairSelectViewModel
    {
        public List<Currency> List1 { get; set; }
        public List<Currency> List2 { get; set; }
        public Currency SelectedItem1 { get; set; }
        public Currency SelectedItem2 { get; set; }
    }
}
