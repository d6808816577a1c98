/*
 * Recalculates and reads per-user network points and ranges for a network period, and hands all
 * storage to the injected data-access objects. Point recalculation first clears the period. It
 * then replays the purchases of an optional related period, then those of the period itself. Each
 * purchase is credited to the buyer and to every network id returned for that buyer. Range
 * recalculation walks users one at a time and tries candidate ranges in list order. Each granted
 * range goes into an in-memory tally that later users consult for their qualified-line rules, so
 * the order users arrive in affects the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Welmetro.Data.Interfaces;
using Welmetro.Entities;
using Welmetro.Entities.Request;

namespace Welmetro.Domain
{
    public class UserNetworkManager
    {
        /// <summary>
        /// The data-access objects are set only in the constructor and never reassigned; the class
        /// keeps no other instance state, so every recalculation works through these alone.
        /// </summary>
        private readonly IUserNetworkDAL _userNetworkDAL;
        private readonly INetworkFeedDAL _networkFeedDAL;
        private readonly INetworkPeriodDAL _networkPeriodDAL;
        private readonly IPurchaseDAL _purchaseDAL;
        private readonly IRangeDAL _rangeDAL;
        private readonly IDetailQualifiedLineDAL _detailQualifiedLineDAL;

        public UserNetworkManager(IUserNetworkDAL userNetworkDAL, INetworkFeedDAL networkFeedDAL, INetworkPeriodDAL networkPeriodDAL,
                                   IPurchaseDAL purchaseDAL, IRangeDAL rangeDAL, IDetailQualifiedLineDAL detailQualifiedLineDAL)
        {
            _userNetworkDAL = userNetworkDAL;
            _networkFeedDAL = networkFeedDAL;
            _networkPeriodDAL = networkPeriodDAL;
            _purchaseDAL = purchaseDAL;
            _rangeDAL = rangeDAL;
            _detailQualifiedLineDAL = detailQualifiedLineDAL;
        }

        /// <summary>
        /// Combines two lookups keyed by the same user and period; a null from either one is
        /// wrapped into the result as is.
        /// </summary>
        public NetworkDataByUser GetUserNetwork(RequestUserNetwork requestUserNetwork)
        {
            UserNetwork userNetwork = _userNetworkDAL.GetUserNetwork(requestUserNetwork.UserId, requestUserNetwork.NetworkPeriodId);
            NetworkFeedByUser networkFeedByUser = _networkFeedDAL.GetNetworkFeedByUser(requestUserNetwork.UserId, requestUserNetwork.NetworkPeriodId);
            return new NetworkDataByUser { userNetwork = userNetwork, networkFeed = networkFeedByUser };
        }

        /// <summary>
        /// Passes straight to the data layer; the request's PatronId selects whose network is
        /// listed for the period.
        /// </summary>
        public List<UserNetwork> GetPatronNetwork(RequestPatronNetwork requestUserNetwork)
        {
            return _userNetworkDAL.GetPatronNetwork(requestUserNetwork.PatronId, requestUserNetwork.NetworkPeriodId);
        }

        /// <summary>
        /// Recalculates points for whichever period the data layer reports as active; with no
        /// active period nothing runs and true is still returned. The bool from
        /// RecalculationsPoints is not inspected, so true here only means that the lookup and the
        /// call did not throw.
        /// </summary>
        public bool AutomaticRecalculationsPoints()
        {
            try
            {
                NetworkPeriod networkPeriod = _networkPeriodDAL.GetNetworkPeriodActive();
                if (networkPeriod != null)
                {
                    RequestRecalculation requestRecalculation = new RequestRecalculation { NetworkPeriodId = networkPeriod.NetworkPeriodId };
                    RecalculationsPoints(requestRecalculation);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool RecalculationsPoints(RequestRecalculation requestRecalculationPoints)
        {
            try
            {
                // Runs before any update, so the period's totals are rebuilt only from the
                // purchases replayed below; moving it after the loops would wipe those updates.
                _userNetworkDAL.CleanUserNetworkPointsByNetworkPeriodId(requestRecalculationPoints.NetworkPeriodId);
                // A value of 0 means there is no related period; any other value is the id of a
                // period whose purchases are replayed before the requested period's own.
                int networkPeriodRelated = _networkPeriodDAL.GetNetworkPeriodRelated(requestRecalculationPoints.NetworkPeriodId);

                if (networkPeriodRelated == 0)
                {
                    List<DataForRecalculationPoints> purchaseForRecalculatePoints = _purchaseDAL.GetPurchasesForRecalculatePoints(requestRecalculationPoints.NetworkPeriodId);
                    // Purchases are applied on up to 10 threads at once, so updates for different
                    // purchases reach the data layer in no fixed order.
                    Parallel.ForEach(purchaseForRecalculatePoints, new ParallelOptions { MaxDegreeOfParallelism = 10 }, group =>
                    {
                        UpdateNetworkPoints(group, requestRecalculationPoints.NetworkPeriodId);
                    });
                }
                else
                {
                    // Purchases are read from the related period but credited to the requested
                    // period through the Related update methods, which receive only promotion
                    // points.
                    List<DataForRecalculationPoints> purchasesForRecalculatePoints = _purchaseDAL.GetPurchasesForRecalculatePoints(networkPeriodRelated);
                    Parallel.ForEach(purchasesForRecalculatePoints, new ParallelOptions { MaxDegreeOfParallelism = 10 }, group =>
                    {
                        UpdateNetworkPointsRelated(group, requestRecalculationPoints.NetworkPeriodId);
                    });

                    // Runs only after every related purchase has finished, because
                    // Parallel.ForEach returns once all items are processed.
                    List<DataForRecalculationPoints> purchaseForRecalculatePoints = _purchaseDAL.GetPurchasesForRecalculatePoints(requestRecalculationPoints.NetworkPeriodId);
                    Parallel.ForEach(purchaseForRecalculatePoints, new ParallelOptions { MaxDegreeOfParallelism = 10 }, group =>
                    {
                        UpdateNetworkPoints(group, requestRecalculationPoints.NetworkPeriodId);
                    });
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Credits one purchase: the buyer gets both promotion and real points, and each network id
        /// returned for the buyer in this period gets only the promotion points. The id list is
        /// read before the buyer's update is made.
        /// </summary>
        private void UpdateNetworkPoints(DataForRecalculationPoints dataOfPurchase, int networkPeriodId)
        {
            List<int> userNetworks = _userNetworkDAL.GetUserNetworkForRecalculationPointsByNetworkPeriod(dataOfPurchase.UserId, networkPeriodId);
            _userNetworkDAL.UpdateUserNetworkPointsByUserAndNetworkPeriod(dataOfPurchase.UserId, dataOfPurchase.PromotionPoints, dataOfPurchase.RealPoints, networkPeriodId);

            foreach (int userNetworkId in userNetworks)
            {
                _userNetworkDAL.UpdateUserNetworkPointsByNetworkAndNetworkPeriod(userNetworkId, dataOfPurchase.PromotionPoints, networkPeriodId);

            }
        }

        /// <summary>
        /// Same shape as UpdateNetworkPoints, but real points are never passed on, so a related
        /// period's purchases add only promotion points to the buyer and to that buyer's network
        /// ids.
        /// </summary>
        private void UpdateNetworkPointsRelated(DataForRecalculationPoints dataOfPurchase, int networkPeriodId)
        {
            List<int> userNetworks = _userNetworkDAL.GetUserNetworkForRecalculationPointsByNetworkPeriod(dataOfPurchase.UserId, networkPeriodId);
            _userNetworkDAL.UpdateUserNetworkPointsByUserAndNetworkPeriodRelated(dataOfPurchase.UserId, dataOfPurchase.PromotionPoints, networkPeriodId);

            foreach (int userNetworkId in userNetworks)
            {
                _userNetworkDAL.UpdateUserNetworkPointsByNetworkAndNetworkPeriodRelated(userNetworkId, dataOfPurchase.PromotionPoints, networkPeriodId);
            }
        }

        /// <summary>
        /// Mirrors AutomaticRecalculationsPoints for ranges: with no active period nothing runs,
        /// and the bool from GeneralRecalculationRange is not inspected.
        /// </summary>
        public bool AutomaticRecalculationRange()
        {
            try
            {
                NetworkPeriod networkPeriod = _networkPeriodDAL.GetNetworkPeriodActive();
                if (networkPeriod != null)
                {
                    RequestRecalculation requestRecalculation = new RequestRecalculation { NetworkPeriodId = networkPeriod.NetworkPeriodId };
                    GeneralRecalculationRange(requestRecalculation);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool GeneralRecalculationRange(RequestRecalculation requestRecalculation)
        {
            try
            {
                // The qualified-line rules are read once for all users, while the range list is
                // read again for each user inside the loop.
                List<UsersForGeneralRecalculate> listUser = _userNetworkDAL.GetUsersForGeneralRecalculateRange(requestRecalculation.NetworkPeriodId);
                List<DetailQualifiedLineRecalculating> listDetailQualifiedLineRecalculatings = _detailQualifiedLineDAL.GetDetailQualifiedLineRecalculating();
                // Tally of ranges granted so far, keyed by user id. It starts empty and grows as
                // users are processed, so only users handled earlier in listUser can count as
                // qualified direct assets of a later user.
                List<UserQualifiedLine> userQualifiedLines = new List<UserQualifiedLine>();
                foreach (UsersForGeneralRecalculate user in listUser)
                {
                    List<RangesForRecalculation> listRanges = _rangeDAL.GetRangesForRecalculation();
                    bool rangeAccomplished = false;
                    int counter = 0;
                    // Ranges are tried in the order returned, and the first one the user meets is
                    // granted. The loop then stops, because rangeAccomplished stays true after
                    // counter moves past that range.
                    while (!rangeAccomplished)
                    {
                        // Reset for each range attempt, so the total saved for a granted range is
                        // the capped sum computed against that range's PML only.
                        double pointsVG = 0;
                        // Cheap precheck on the user's own figures before direct-asset volumes are
                        // fetched; MinimumPoints has to be reached both by raw VG here and by the
                        // capped sum below.
                        if (user.CountDirectAssets >= listRanges[counter].DirectAssets
                        && user.PP >= listRanges[counter].TriggerPoints
                        && user.VG >= listRanges[counter].MinimumPoints)
                        {
                            // Each direct asset's VG and the user's own VPA count for at most PML.
                            // For example, with PML 1000, direct assets of 1500 and 300, and VPA
                            // 800, the sum is 1000 + 300 + 800 = 2100, which is then compared with
                            // MinimumPoints.
                            List<double> pointsDirectAssets = _userNetworkDAL.GetDirectAssetsVG(user.UserID, requestRecalculation.NetworkPeriodId);

                            foreach (double points in pointsDirectAssets)
                                pointsVG += points >= listRanges[counter].PML ? listRanges[counter].PML : points;

                            pointsVG += user.VPA >= listRanges[counter].PML ? listRanges[counter].PML : user.VPA;

                            if (pointsVG >= listRanges[counter].MinimumPoints)
                            {
                                rangeAccomplished = true;
                                // A range with qualified-line requirements is kept only if every
                                // filter for that range is met; otherwise the flag is cleared
                                // again at the count check below.
                                if (listRanges[counter].CountQualifiedLine > 0)
                                {
                                    List<DetailQualifiedLineRecalculating> listForRange = listDetailQualifiedLineRecalculatings.Where(x => x.RangeId == listRanges[counter].RangeId).ToList();
                                    int coutRequirementsQualifiedLine = 0;

                                    List<int> listDirectAssetsUser = _userNetworkDAL.GetDirectAssetsUserId(user.UserID, requestRecalculation.NetworkPeriodId);

                                    // While the tally is empty, or holds no entry for the user
                                    // being evaluated, no filter is counted, so any range with at
                                    // least one filter fails for that user.
                                    if (userQualifiedLines.Count > 0)
                                    {
                                        if (userQualifiedLines.Select(x => x.UserId).Contains(user.UserID))
                                        {
                                            foreach (DetailQualifiedLineRecalculating filter in listForRange)
                                            {
                                                int quantitiesByFilter = 0;
                                                // For each direct asset, the first detail in its
                                                // tally entry with RangeId at or above
                                                // RangeQualifiedLine is looked up, and the asset
                                                // counts once if that quantity is positive. For
                                                // example, a filter with RangeQualifiedLine 3 and
                                                // QuantityRanges 2 is met when at least two direct
                                                // assets have such a detail.
                                                for (int i = 0; i < listDirectAssetsUser.Count; i++)
                                                {
                                                    List<DetailQualifiedLineForUser> directUserQualifications = userQualifiedLines
                                                        .Where(x => x.UserId == listDirectAssetsUser[i])
                                                        .Select(x => x.ListDetailQualified)
                                                        .FirstOrDefault();
                                                    if (directUserQualifications != null)
                                                    {
                                                        if (directUserQualifications.Where(w => w.RangeId >= filter.RangeQualifiedLine).Select(x => x.Quantity).FirstOrDefault() > 0)
                                                            quantitiesByFilter++;
                                                    }
                                                }
                                                if (quantitiesByFilter >= filter.QuantityRanges)
                                                    coutRequirementsQualifiedLine++;
                                            }
                                        }
                                    }

                                    // For example, a range with two filters where only one is
                                    // satisfied gives 1 < 2, so the range is rejected and the next
                                    // range in the list is tried.
                                    if (coutRequirementsQualifiedLine < listForRange.Count())
                                        rangeAccomplished = false;
                                }
                            }
                        }

                        if (rangeAccomplished)
                        {
                            // The tally is updated before the range is stored, so users processed
                            // later see this grant. The update saves the range id and the capped
                            // total for the user in this period.
                            ProcessQualifiedLine(userQualifiedLines, user.UserID, requestRecalculation.NetworkPeriodId, listRanges[counter].RangeId);
                            _userNetworkDAL.UpdateUserNetwork(listRanges[counter].RangeId, pointsVG, requestRecalculation.NetworkPeriodId, user.UserID);
                        }
                        counter++;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds one grant of rangeId to the tally for the user and for every id the data layer
        /// returns for that user in the period. An id already in the tally gets its matching
        /// detail's Quantity raised by one or a new detail appended, and an id not yet in the tally
        /// gets a fresh entry with Quantity 1.
        /// </summary>
        private void ProcessQualifiedLine(List<UserQualifiedLine> userQualifiedLines, int userId, int networkPeriodId, int rangeId)
        {
            List<int> userNetworks = _userNetworkDAL.GetUserNetworkForRecalculationPointsByNetworkPeriod(userId, networkPeriodId);
            // Appended to the returned list so the user is counted by the same loop as the other
            // ids.
            userNetworks.Add(userId);
            foreach (int patronId in userNetworks)
            {
                if (userQualifiedLines.Count > 0)
                {
                    if (userQualifiedLines.Select(x => x.UserId).Contains(patronId))
                    {
                        List<DetailQualifiedLineForUser> patronQualifications = userQualifiedLines
                            .Where(x => x.UserId == patronId)
                            .Select(x => x.ListDetailQualified)
                            .FirstOrDefault();

                        if (patronQualifications.Where(w => w.RangeId == rangeId).Select(x => x.Quantity).FirstOrDefault() > 0)
                            patronQualifications.Where(w => w.RangeId == rangeId).FirstOrDefault().Quantity += 1;
                        else
                        {
                            DetailQualifiedLineForUser detailUser = new DetailQualifiedLineForUser { RangeId = rangeId, Quantity = 1 };
                            patronQualifications.Add(detailUser);

                        }
                        // Skips creating a new entry for ids already in the tally, so each id
                        // keeps a single entry.
                        continue;

                    }
                }

                UserQualifiedLine userQualifiedLine = new UserQualifiedLine
                {
                    UserId = patronId,
                    NetworkPeriodId = networkPeriodId,
                    ListDetailQualified = new List<DetailQualifiedLineForUser> { new DetailQualifiedLineForUser { RangeId = rangeId, Quantity = 1 } },
                    CreationTime = DateTime.Now
                };

                userQualifiedLines.Add(userQualifiedLine);

            }
        }

        /// <summary>
        /// Total pages are the record count divided by the page size and rounded up; for example,
        /// 45 records with size 10 gives 4.5 and so 5 pages. The count and the page of rows come
        /// from two separate calls on the same request.
        /// </summary>
        public GetUserNetworkPagination GetUserNetworkForAdmin(RequestUserNetworkForAdmin request)
        {
            int totalRegisters = _userNetworkDAL.CountUserNetworkForAdmin(request);
            double totalPagesCalculate = Convert.ToDouble(totalRegisters) / Convert.ToDouble(request.size);
            int totalPages = (int)Math.Ceiling(totalPagesCalculate);
            return new GetUserNetworkPagination
            {
                TotalPages = totalPages,
                Page = request.number,
                Size = request.size,
                UserNetworkForAdmin = _userNetworkDAL.GetUserNetworkForAdmin(request)
            };
        }

    }
}
