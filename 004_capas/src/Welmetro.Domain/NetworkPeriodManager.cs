/*
 * Application layer over the network period data access object. Reads pass straight through, and
 * the admin listing is wrapped with page metadata. Create and update requests are copied into data
 * entities and stamped with the server's current local time before the data layer gets them. The
 * only state is the injected data access object, so calls need no particular order.
 */
namespace Welmetro.Domain
{
    public class NetworkPeriodManager
    {
        /// <summary>
        /// Set once in the constructor; every method delegates to it.
        /// </summary>
        private readonly Data.Interfaces.INetworkPeriodDAL _networkPeriodDAL;

        public NetworkPeriodManager(Data.Interfaces.INetworkPeriodDAL networkPeriodDAL)
        {
            _networkPeriodDAL = networkPeriodDAL;
        }


        public List<Entities.NetworkPeriodDropDown> GetNetworkPeriodForMLM()
        {
            return _networkPeriodDAL.GetNetworkPeriodForMLM();
        }

        public List<Entities.NetworkPeriodDropDown> ListAllNetworkPeriod()
        {
            return _networkPeriodDAL.ListAllNetworkPeriod();
        }

        public Entities.GetNetworkPeriodForAdminPagination GetNetworkPeriodForAdmin(Melbera.Entities.Request.RequestNetworkPeriodForAdmin request)
        {
            // The count is filtered only by periodName, while the rows come from the whole
            // request. Dividing by a double keeps the fraction, so Ceiling rounds a partial last
            // page up: 45 periods at size 10 give 4.5 and so 5 pages, where integer division would
            // give 4. size must be positive for the total to mean anything.
            var countPage = _networkPeriodDAL.GetCountNetworkPeriodForAdmin(request.periodName) / (double)request.size;
            var response = new Entities.GetNetworkPeriodForAdminPagination()
            {
                totalPages = (int)Math.Ceiling(countPage),
                page = request.number,
                size = request.size,
                networkPeriodForAdmin = _networkPeriodDAL.GetNetworkPeriodForAdmin(request)
            };
            return response;
        }

        public void CreateNetworkPeriod(Melbera.Entities.Request.RequestCreateNetworkPeriod request)
        {
            var networkPeriod = TranslateCreateNetworkPeriod(request);
            _networkPeriodDAL.CreateNetworkPeriod(networkPeriod);
        }

        /// <summary>
        /// Copies the request field by field; CreationTime comes from DateTime.Now at translation,
        /// in server local time, not from the request.
        /// </summary>
        private Entities.CreateNetworkPeriod TranslateCreateNetworkPeriod(Melbera.Entities.Request.RequestCreateNetworkPeriod request)
        {
            var response = new Entities.CreateNetworkPeriod()
            {
                PeriodName = request.PeriodName,
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                Status = request.Status,
                NetworkPeriodRelated = request.NetworkPeriodRelated,
                CreationUser = request.CreationUser,
                CreationTime = DateTime.Now
            };
            return response;
        }
        public void UpdateNetworkPeriod(Melbera.Entities.Request.RequestUpdateNetworkPeriod request)
        {
            var networkPeriod = TranslateUpdateNetworkPeriod(request);
            _networkPeriodDAL.UpdateNetworkPeriod(networkPeriod);
        }

        /// <summary>
        /// Same copy as the create path, but it carries NetworkPeriodId to pick the row and stamps
        /// LastModifierTime instead of the creation fields.
        /// </summary>
        private Entities.UpdateNetworkPeriod TranslateUpdateNetworkPeriod(Melbera.Entities.Request.RequestUpdateNetworkPeriod request)
        {
            var response = new Entities.UpdateNetworkPeriod()
            {
                NetworkPeriodId = request.NetworkPeriodId,
                PeriodName = request.PeriodName,
                StartDate = request.StartDate,
                EndDate = request.EndDate,
                Status = request.Status,
                NetworkPeriodRelated = request.NetworkPeriodRelated,
                LastModifierTime = DateTime.Now,
                LastModifierUser = request.LastModifierUser
            };
            return response;
        }

        public Entities.DetailNetworkPeriod GetNetworkPeriodDetailForAdmin(Melbera.Entities.Request.RequestNetworkPeriodId request)
        {
            return _networkPeriodDAL.GetNetworkPeriodDetailForAdmin(request);
        }
        /// <summary>
        /// Returns whatever period the data layer treats as active; nothing is filtered here.
        /// </summary>
        public Entities.NetworkPeriod GetNetworkPeriodActive()
        {
            return _networkPeriodDAL.GetNetworkPeriodActive();
        }
    }
}
