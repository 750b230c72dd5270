/*
 * Tests ARESClient against the AresStub server, which answers from the ares-data.json file in the
 * test output directory. The static constructor starts the stub once, on a free loopback port,
 * before any test runs. Each test creates its own client and checks the returned CompanyInfo
 * against known values: a full record, a record whose line of business comes from other data, a
 * record with no register entry, the async call, and an unknown number.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using Xunit;

namespace Avalanche.B2B.ARES.Tests {
  public sealed class ARESClientTests {
    /// <summary>
    /// Binding port 0 makes the OS pick a free port. The socket is then stopped so the stub can
    /// bind the same port.
    /// </summary>
    static ARESClientTests() {
      var socket = new TcpListener(IPAddress.Loopback, 0);
      socket.Start();
      var prefix = $"http://127.0.0.1:{((IPEndPoint)socket.LocalEndpoint).Port}/";
      socket.Stop();
      AresStub.Start(prefix, System.IO.Path.Combine(System.AppContext.BaseDirectory, "ares-data.json"));
      // Set after the stub is listening, so every test sees the same prefix.
      System.Environment.SetEnvironmentVariable("ARES_API_URL", prefix);
    }

    /// <summary>
    /// Joins with the platform's newline, e.g. ("a", "b") gives "a\nb" on Linux, to match how
    /// LineOfBusiness is expected to be built.
    /// </summary>
    private static string Lines(params string[] lines) => string.Join(System.Environment.NewLine, lines);

    [Fact]
    public void GetCompanyInfo_ReturnsTheCompanysDetails() {
      var info = new ARESClient().GetCompanyInfo("52601811");

      Assert.Equal("Modrá Lípa s.r.o.", info.Name);
      Assert.Equal("52601811", info.NumID);
      Assert.Equal("CZ52601811", info.NumTax);
      Assert.Equal("Praha", info.City);
      Assert.Equal("1234", info.HouseNum);
      Assert.Equal("Květinová", info.Street);
      Assert.Equal("Vinohrady", info.District);
      Assert.Equal("12000", info.ZIP);
      Assert.Equal("CZ", info.CountryCode);
      Assert.Equal("C 234567, Městský soud v Praze", info.NumReg);
      Assert.Equal("112", info.LegalFormCode);
      Assert.Equal(ARESClientTests.Lines("Poskytování software", "Velkoobchod a maloobchod"), info.LineOfBusiness);
    }

    [Fact]
    public void GetCompanyInfo_WithoutTradeRecord_TakesCurrentVrActivities() {
      var info = new ARESClient().GetCompanyInfo("59083018");

      Assert.Equal(ARESClientTests.Lines("Správa vlastního majetku", "Pronájem nemovitostí"), info.LineOfBusiness);
    }

    [Fact]
    public void GetCompanyInfo_Trader_HasNoRegisterEntryAndTakesTradeSubject() {
      var info = new ARESClient().GetCompanyInfo("66131863");

      Assert.Equal(string.Empty, info.NumReg);
      Assert.Equal("Zámečnictví, nástrojářství", info.LineOfBusiness);
      Assert.Equal("779 00", info.ZIP);
    }

    [Fact]
    public async Task GetCompanyInfoAsync_ReturnsTheCompanysDetails() {
      var info = await new ARESClient().GetCompanyInfoAsync("52601811");

      Assert.Equal("Modrá Lípa s.r.o.", info.Name);
      Assert.Equal("C 234567, Městský soud v Praze", info.NumReg);
      Assert.Equal(ARESClientTests.Lines("Poskytování software", "Velkoobchod a maloobchod"), info.LineOfBusiness);
    }

    [Fact]
    public async Task UnknownNumID_GivesNull() {
      // The sync and async paths must agree that an IČO absent from the data gives null rather
      // than an exception.
      Assert.Null(new ARESClient().GetCompanyInfo("12345679"));
      Assert.Null(await new ARESClient().GetCompanyInfoAsync("12345679"));
    }
  }
}
