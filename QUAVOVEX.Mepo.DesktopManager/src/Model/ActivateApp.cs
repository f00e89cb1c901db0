namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    /// <summary>
    /// What the user enters to activate the licence.
    /// </summary>
    public class ActivateApp
    {
        public Nullable<int> ExchangeOfficeCode { get; set; }
        public string ExchangeOfficeActivationCode { get; set; }
    }
}
