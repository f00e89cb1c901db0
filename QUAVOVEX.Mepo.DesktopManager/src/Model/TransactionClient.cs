/*
 * Client identity details for a transaction; DocumentTypeID is nullable, so a client can be
 * recorded without a document type.
 */
namespace QUAVOVEX.Mepo.DesktopManager.Model
{
    using System;

    public class TransactionClient
    {
        public string Name { get; set; }
        public Nullable<int> DocumentTypeID { get; set; }
        public string DocumentTypeDescription { get; set; }
        public string DocumentCode { get; set; }
        public string DocumentIsuerName { get; set; }
    }
}
