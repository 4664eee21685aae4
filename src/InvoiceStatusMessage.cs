/*
 * Reports an invoice's status and printing type for a port as a protobuf-net contract; all three
 * values are plain numbers set through the constructor.
 */
using ProtoBuf;

namespace JalneNia.MessageClasses.Standard
{
    /// <summary>
    /// protobuf-net numbers implicit fields in alphabetical order of name, so adding a public
    /// property can renumber existing ones.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic, SkipConstructor = true)]
    public class InvoiceStatusMessage : BasePortMessage
    {
        public long InvoiceId { get; set; }
        public long InvoiceStatusId { get; set; }
        public long InvoicePrintingType { get; set; }

        public InvoiceStatusMessage(long portId, long invoiceId, long invoiceStatusId, long invoicePrintingType)
            : base(portId)
        {
            InvoiceId = invoiceId;
            InvoiceStatusId = invoiceStatusId;
            InvoicePrintingType = invoicePrintingType;
        }
    }
}
