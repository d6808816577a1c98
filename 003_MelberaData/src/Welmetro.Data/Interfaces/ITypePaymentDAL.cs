/*
 * Contract that returns payment types, with both lists typed as TypePayment.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ITypePaymentDAL
    {
        List<TypePayment> GetTypePayments();
        List<TypePayment> GetTypePaymentsForEditPurchase();
    }
}
