/*
 * Plain data holder for a company record: names, address, phone, tax number and office, numeric
 * city and town ids, and a creation value kept as text.
 */
namespace fenvilin.Ingenico
{
    /// <summary>
    /// The company record sent with the licence request.
    /// </summary>
    public class lcModel
    {
        public string Name { get; set; }

        public string SignBoardName { get; set; }

        public string Address { get; set; }

        public string Phone { get; set; }

        public string TaxNo { get; set; }

        public string TaxOffice { get; set; }

        public int CityId { get; set; }

        public int TownId { get; set; }

        public string CreatedOn { get; set; }
    }
}
