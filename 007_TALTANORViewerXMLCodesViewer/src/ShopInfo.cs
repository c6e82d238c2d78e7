/*
 * Holds the shop details taken from the command line: a flag for printing a shop header, plus
 * name, address, phone and message strings.
 */
namespace TALTANOR.Viewer.XMLCodesViewer
{
    public class ShopInfo
    {
        #region Public Properties
        /// <summary>
        /// False on every fallback path of command-line parsing, where all string fields stay null.
        /// </summary>
        public bool PrintShopHeader { get; set; }
        
        public string ShopName { get; set; }

        public string ShopAddress1 { get; set; }
        public string ShopAddress2 { get; set; }
        public string ShopCity { get; set; }
        public string ShopStateProvince { get; set; }
        public string ShopZipPostalCode { get; set; }

        public string ShopPhone1 { get; set; }
        public string ShopPhone2 { get; set; }

        public string ShopMessage1 { get; set; }
        public string ShopMessage2 { get; set; }
        public string ShopMessage3 { get; set; }
        #endregion
    }
}
