/*
 * Carries one online-supplier record: contractor and interface ids, names, an active flag, four
 * feature switches, an automatic-order priority, connection data, file-download access fields and
 * dos_id. Program builds one positionally and reads kontr_id, skrot, nazwa, interfejs_id and
 * nazwa_interfejsu back from repository results.
 */
namespace OnlineSuppliers.Structures.Models
{
    public class OnlineSupplierDBO
    {
        /// <summary>
        /// Each argument is copied unchanged into the same-named property; runs of bool and string
        /// parameters sit side by side, so two swapped values still compile. In Program, true,
        /// true, true, true, false, 0 set isActive, price check, document download and order
        /// creation on, automatic ordering off and priority 0.
        /// </summary>
        public OnlineSupplierDBO(int kontr_id, int interfejs_id, string nazwa, string skrot, string nazwa_interfejsu,
            bool isActive, bool isPriceCheckEnabled, bool isDocumentsDownloadingEnabled, bool isOrderCreateEnabled,
            bool isOrderAutomaticallyEnabled, int orderAutomaticallyPriority, string connectionData,
            string getFileUrl, string getFileName, string getFileLogin, string getFilePassword, int dos_id)
        {
            this.kontr_id = kontr_id;
            this.interfejs_id = interfejs_id;
            this.nazwa = nazwa;
            this.skrot = skrot;
            this.nazwa_interfejsu = nazwa_interfejsu;
            this.isActive = isActive;
            this.isPriceCheckEnabled = isPriceCheckEnabled;
            this.isDocumentsDownloadingEnabled = isDocumentsDownloadingEnabled;
            this.isOrderCreateEnabled = isOrderCreateEnabled;
            this.isOrderAutomaticallyEnabled = isOrderAutomaticallyEnabled;
            this.orderAutomaticallyPriority = orderAutomaticallyPriority;
            this.connectionData = connectionData;
            this.getFileUrl = getFileUrl;
            this.getFileName = getFileName;
            this.getFileLogin = getFileLogin;
            this.getFilePassword = getFilePassword;
            this.dos_id = dos_id;
        }

        public int kontr_id { get; set; }
        public int interfejs_id { get; set; }
        public string nazwa { get; set; }
        public string skrot { get; set; }
        public string nazwa_interfejsu { get; set; }
        public bool isActive { get; set; }
        public bool isPriceCheckEnabled { get; set; }
        public bool isDocumentsDownloadingEnabled { get; set; }
        public bool isOrderCreateEnabled { get; set; }
        public bool isOrderAutomaticallyEnabled { get; set; }
        public int orderAutomaticallyPriority { get; set; }
        public string connectionData { get; set; }
        public string getFileUrl { get; set; }
        public string getFileName { get; set; }
        public string getFileLogin { get; set; }
        public string getFilePassword { get; set; }
        public int dos_id { get; set; }
    }
}
