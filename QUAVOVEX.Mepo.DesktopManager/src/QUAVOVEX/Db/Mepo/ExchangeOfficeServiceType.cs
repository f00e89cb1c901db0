/*
 * A service type with a name and a code, and the services of that type in a collection that the
 * constructor starts empty.
 */
namespace QUAVOVEX.Db.Mepo
{
    using System.Collections.Generic;

    public partial class ExchangeOfficeServiceType
    {
        public ExchangeOfficeServiceType()
        {
            this.ExchangeOfficeService = new HashSet<ExchangeOfficeService>();
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }

        public virtual ICollection<ExchangeOfficeService> ExchangeOfficeService { get; set; }
    }
}
