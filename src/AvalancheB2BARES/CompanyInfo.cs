namespace Avalanche.B2B.ARES {
  /// <summary>
  /// Information about a company from ARES
  /// </summary>
  public sealed class CompanyInfo {
    /// <summary>Company name</summary>
    public string Name { get; set; }

    /// <summary>Czech identification number (IČO)</summary>
    public string NumID { get; set; }

    /// <summary>Tax identification number (DIČ)</summary>
    public string NumTax { get; set; }

    /// <summary>City of the registered office</summary>
    public string City { get; set; }

    /// <summary>House number of the registered office</summary>
    public string HouseNum { get; set; }

    /// <summary>Street of the registered office</summary>
    public string Street { get; set; }

    /// <summary>District (part of the city) of the registered office</summary>
    public string District { get; set; }

    /// <summary>Postal code of the registered office</summary>
    public string ZIP { get; set; }

    /// <summary>Country code of the registered office</summary>
    public string CountryCode { get; set; }

    /// <summary>Register entry: section, insert and the court's name</summary>
    public string NumReg { get; set; }

    /// <summary>Legal form code</summary>
    public string LegalFormCode { get; set; }

    /// <summary>Line of business, one a line</summary>
    public string LineOfBusiness { get; set; }
  }
}
