// Looks up each IČO on the command line in ARES and prints the company's details.
using Avalanche.B2B.ARES;

var client = new ARESClient();
foreach (var numID in args) {
  var info = client.GetCompanyInfo(numID);
  // GetCompanyInfo gives null when ARES answers 404, so that case is printed instead.
  if (info is null) {
    System.Console.WriteLine("not found");
  } else {
    foreach (var property in typeof(CompanyInfo).GetProperties()) {
      System.Console.WriteLine($"{property.Name}: {property.GetValue(info)}");
    }
  }
  System.Console.WriteLine();
}
