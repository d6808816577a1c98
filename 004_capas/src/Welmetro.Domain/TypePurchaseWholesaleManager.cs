using System;
using System.Collections.Generic;
using System.Linq;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class TypePurchaseWholesaleManager
    {
        private readonly ITypePurchaseWholesaleDAL _typePurchaseWholesaleDAL;

        public TypePurchaseWholesaleManager(ITypePurchaseWholesaleDAL typePurchaseWholesaleDAL)
        {
            _typePurchaseWholesaleDAL = typePurchaseWholesaleDAL;
        }

        /// <summary>
        /// Keeps only the purchase types whose day and hour rules match one reading of the local
        /// clock, so every rule sees the same instant.
        /// </summary>
        public List<TypePurchaseWholesaleForOrder> GetTypePurchaseWholesaleForOrder()
        {
            var currentDay = DateTime.Now;

            var typesPurchases = _typePurchaseWholesaleDAL.GetTypePurchaseWholesaleForOrder();
            var typePurchaseWholesaleReturns = new List<TypePurchaseWholesaleForOrder>();

            foreach (var typePurchase in typesPurchases)
            {
                bool add = true;
                if (typePurchase.HasRuleDayOfWeek)
                {
                    // Days are compared as text against the numeric DayOfWeek, Sunday being 0:
                    // "1,3,5" allows Monday, Wednesday and Friday. Entries with spaces never
                    // match.
                    var rulesDayOfWeek = typePurchase.RuleDayOfWeek.Split(',');
                    int currentDayOfWeek = (int)currentDay.DayOfWeek;

                    //** Si no se encuentra el dia de la semana actual dentro de las reglas entonces no se lo agrega
                    if (!rulesDayOfWeek.Any(x => x == currentDayOfWeek.ToString()))
                    {
                        add = false;
                    }
                }
                // The add check skips parsing once a type is already rejected.
                if (typePurchase.HasRuleStartTime && add)
                {
                    // A start rule passes if any listed hour is at or before the current hour:
                    // "8,14" at 10:30 passes via 8. int.Parse throws on a non-numeric entry, and
                    // the exception leaves this method.
                    var startTimes = typePurchase.RuleStartTime.Split(',').Select(int.Parse).ToList();

                    //** Si no se encuentra la hora de inicio actual dentro de las reglas de las horas de inicio entonces no se lo agrega
                    if (!startTimes.Any(x => currentDay.Hour >= x))
                    {
                        add = false;
                    }
                }
                if (typePurchase.HasRuleEndTime && add)
                {
                    // An end rule passes if any listed hour is after the current hour, so "18" at
                    // 18:05 fails. Start and end lists are checked separately, not as pairs.
                    var endTimes = typePurchase.RuleEndTime.Split(',').Select(int.Parse).ToList();

                    //** Si no se encuentra la hora de fin actual dentro de las reglas de las horas de fin entonces no se lo agrega
                    if (!endTimes.Any(x => currentDay.Hour < x))
                    {
                        add = false;
                    }
                }
                
                //*** Solo se agrega si a todos las reglas anteriores aplicaron, caso contrario no se agrega
                if (add)
                {
                    var typePurchaseWholesale = new TypePurchaseWholesaleForOrder
                    {
                        TypePurchaseWholesaleId = typePurchase.TypePurchaseWholesaleId,
                        NameTypePurchase = typePurchase.NameTypePurchase,
                        Discount = typePurchase.Discount,
                        MinimumAmount = typePurchase.MinimumAmount,
                    };
                    typePurchaseWholesaleReturns.Add(typePurchaseWholesale);
                }
            }

            //** si existe el deposito o el balance
            if (typePurchaseWholesaleReturns.Any(x => x.TypePurchaseWholesaleId == 1))
            {
                //** reviso si existe deposito y balance, si existe se retorna uno para que seleccione el tipo
                if (typePurchaseWholesaleReturns.Any(x => x.TypePurchaseWholesaleId == 2))
                {
                    // The combined option with id 4 is appended only when ids 1 and 2 both
                    // survived the filters. It carries no discount and no minimum amount.
                    var typePurch = new TypePurchaseWholesaleForOrder
                    {
                        TypePurchaseWholesaleId = 4,
                        Discount = 0,
                        MinimumAmount = 0,
                        NameTypePurchase = "Saldo Disponible y Adicional",
                    };
                    typePurchaseWholesaleReturns.Add(typePurch);
                }
            }

            return typePurchaseWholesaleReturns;

        }

        public RulesWholesaleOrder GetRulesForWholesaleOrder(RequestGetRulesForTypePurchase request)
        {
            return _typePurchaseWholesaleDAL.GetRulesForWholesaleOrder(request);
        }
    }
}
