namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    /// <summary>
    /// A closed work day packed for the central server: the compressed WorkDay XML with a head
    /// that carries its hash.
    /// </summary>
    public class DataPackage
    {
        public DataPackage()
        {
            this.Head = new DataPackageHead();
        }

        public DataPackageHead Head { get; set; }
        public string Content { get; set; }
    }
}
