/*
 * Returns payment types by forwarding to the injected ITypePaymentDAL: one list for general use
 * and one for editing a purchase. No filtering or other change happens in this class.
 */
using System.Collections.Generic;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;

namespace Welmetro.Domain
{
    public class TypePaymentManager
    {
        private readonly ITypePaymentDAL _typePaymentDAL;

        public TypePaymentManager(ITypePaymentDAL typePaymentDAL)
        {
            _typePaymentDAL = typePaymentDAL;
        }
        
        public List<TypePayment> GetTypePayments()
        {
            return _typePaymentDAL.GetTypePayments();
        }

        public List<TypePayment> GetTypePaymentsForEditPurchase()
        {
            return _typePaymentDAL.GetTypePaymentsForEditPurchase();
        }
    }
}
