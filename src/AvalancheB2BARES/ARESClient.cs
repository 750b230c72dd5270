/*
 * Looks up a company in the public ARES REST API by its identification number and flattens several
 * registry records into one CompanyInfo. The public methods first fetch the basic subject record,
 * then use its primarniZdroj to decide whether to also fetch the rzp record, the vr record and the
 * "SoudVr" codebook that turns court codes into court names. GET requests go through Get/GetAsync,
 * which stream JSON straight into the shared serializer, and codebook lookups POST a JSON filter
 * instead. The synchronous and asynchronous paths repeat the same steps in the same order, so a
 * change to one must be copied to the other.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Avalanche.B2B.ARES.Contracts;

using Newtonsoft.Json;

namespace Avalanche.B2B.ARES {
  /// <summary>
  /// Keeps no per-lookup state: its only field is the serializer, and every request creates and
  /// disposes its own WebClient.
  /// </summary>
  public sealed class ARESClient {
    /// <summary>
    /// Gets information about the company by its Czech identification number
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    public CompanyInfo GetCompanyInfo(string numID) {
      // The catch filter covers every request in this block, so a 404 from the basic record, the
      // vr record or the codebook makes the whole method return null; other errors propagate.
      try {
        // The basic record must come first because its primarniZdroj decides which further
        // requests are made.
        var ekonomickySubjekt = this.GetEkonomickySubjekt(numID);
        // The rzp record is fetched for both "vr" and "rzp" sources with ignoreException set, so a
        // 404 there yields null and the null-conditional chains below turn it into empty values
        // instead of aborting.
        var ekonomickySubjektRzp =
          (ekonomickySubjekt.primarniZdroj is "vr" or "rzp")
          ? this.GetEkonomickySubjektRzp(numID)
          : null;
        var ekonomickySubjektVr =
          ekonomickySubjekt.primarniZdroj is "vr"
          ? this.GetEkonomickySubjektVr(numID)
          : null;
        // Asks for up to 1000 items of the "SoudVr" codebook. It is fetched whenever the source is
        // "vr", even if no current file reference turns up later.
        var ciselnikVr =
          ekonomickySubjekt.primarniZdroj is "vr"
          ? this.GetCiselnik(start: 0, pocet: 1000, zdroj: "vr", kod: "SoudVr")
          : null;
        // Only the record flagged as primary is used; if none is flagged, every vr-derived value
        // below becomes null or empty.
        var primarniZaznamVr = ekonomickySubjektVr?.zaznamy?.FirstOrDefault(i => i.primarniZaznam);
        // Takes the first file reference with no deletion date; if all are deleted, NumReg stays
        // empty.
        var spisovaZnackaVr = primarniZaznamVr?.spisovaZnacka?.FirstOrDefault(i => !i.datumVymazu.HasValue);
        // Keeps only entries without a deletion date and falls back to an empty array, so the
        // later Union never sees null.
        var predmetCinnostiVr = primarniZaznamVr?.cinnosti?.predmetCinnosti?.Where(i => !i.datumVymazu.HasValue)?.Select(i => i.hodnota) ?? System.Array.Empty<string>();
        var predmetPodnikaniVr = primarniZaznamVr?.cinnosti?.predmetPodnikani?.Where(i => !i.datumVymazu.HasValue)?.Select(i => i.hodnota) ?? System.Array.Empty<string>();
        // Both First calls require the court code to exist in the codebook and to have a "cs"
        // name; otherwise InvalidOperationException is thrown, and the catch does not handle it.
        var soudVr =
          (spisovaZnackaVr != null && ciselnikVr != null)
          ? ciselnikVr.polozkyCiselniku.First(i => i.kod == spisovaZnackaVr.soud).nazev.First(i => i.kodJazyka == "cs").nazev
          : string.Empty;
        var primarniZaznamRzp = ekonomickySubjektRzp?.zaznamy?.FirstOrDefault(i => i.primarniZaznam);
        // Picks the first trade with no end date, which is the only source for the rzp business
        // fields below.
        var primarniZivnost = primarniZaznamRzp?.zivnosti?.FirstOrDefault(i => !i.datumZaniku.HasValue);
        var predmetPodnikaniRzp = primarniZivnost?.predmetPodnikani ?? string.Empty;
        // Keeps only fields whose validity has no end date; empty when any link in the chain is
        // missing.
        var oborCinnostiRzp = primarniZivnost?.oboryCinnosti?.Where(i => !i.platnostDo.HasValue)?.Select(i => i.oborNazev) ?? System.Array.Empty<string>();
        // Null strings become empty strings, but sidlo is dereferenced directly, so the basic
        // record must contain it. ZIP prefers the numeric psc and falls back to pscTxt. NumReg is
        // built as, for example, oddil "C" and vlozka 123 giving "C 123, " followed by the court
        // name. LineOfBusiness uses the current rzp fields joined by newlines, then the rzp trade
        // subject, then the union of vr activities and business subjects; vr lists ["A","B"] and
        // ["B"] give "A", newline, "B", because Union drops duplicates.
        return new CompanyInfo {
          Name = ekonomickySubjekt.obchodniJmeno ?? string.Empty,
          NumID = ekonomickySubjekt.ico ?? string.Empty,
          NumTax = ekonomickySubjekt.dic ?? string.Empty,
          City = ekonomickySubjekt.sidlo.nazevObce ?? string.Empty,
          HouseNum = ekonomickySubjekt.sidlo.cisloDomovni?.ToString() ?? string.Empty,
          Street = ekonomickySubjekt.sidlo.nazevUlice ?? string.Empty,
          District = ekonomickySubjekt.sidlo.nazevCastiObce ?? string.Empty,
          ZIP = ekonomickySubjekt.sidlo.psc?.ToString() ?? ekonomickySubjekt.sidlo.pscTxt ?? string.Empty,
          CountryCode = ekonomickySubjekt.sidlo.kodStatu ?? string.Empty,
          NumReg =
            spisovaZnackaVr is not null
            ? $"{spisovaZnackaVr.oddil} {spisovaZnackaVr.vlozka}, {soudVr}"
            : string.Empty,
          LegalFormCode = ekonomickySubjekt.pravniForma ?? string.Empty,
          LineOfBusiness =
            oborCinnostiRzp.Any()
            ? string.Join(System.Environment.NewLine, oborCinnostiRzp)
            : string.IsNullOrEmpty(predmetPodnikaniRzp)
              ? string.Join(System.Environment.NewLine, predmetCinnostiVr.Union(predmetPodnikaniVr))
              : predmetPodnikaniRzp,
        };
      } catch (WebException ex) when (ex.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.NotFound) {
        // Null means the subject was not found, so callers must check for it.
        return null;
      }
    }

    /// <summary>
    /// Gets information about the company by its Czech identification number
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    public async Task<CompanyInfo> GetCompanyInfoAsync(string numID) {
      // Same filter as the synchronous method, so any unabsorbed 404 returns null.
      try {
        // The requests are awaited one after another, never concurrently, so the primarniZdroj
        // checks below see the finished basic record.
        var ekonomickySubjekt = await this.GetEkonomickySubjektAsync(numID);
        var ekonomickySubjektRzp =
          (ekonomickySubjekt.primarniZdroj is "vr" or "rzp")
          ? await this.GetEkonomickySubjektRzpAsync(numID)
          : null;
        var ekonomickySubjektVr =
          ekonomickySubjekt.primarniZdroj is "vr"
          ? await this.GetEkonomickySubjektVrAsync(numID)
          : null;
        // Same codebook request as the synchronous path, fetched whenever the source is "vr".
        var ciselnikVr =
          ekonomickySubjekt.primarniZdroj is "vr"
          ? await this.GetCiselnikAsync(start: 0, pocet: 1000, zdroj: "vr", kod: "SoudVr")
          : null;
        var primarniZaznamVr = ekonomickySubjektVr?.zaznamy?.FirstOrDefault(i => i.primarniZaznam);
        var spisovaZnackaVr = primarniZaznamVr?.spisovaZnacka?.FirstOrDefault(i => !i.datumVymazu.HasValue);
        var predmetCinnostiVr = primarniZaznamVr?.cinnosti?.predmetCinnosti?.Where(i => !i.datumVymazu.HasValue)?.Select(i => i.hodnota) ?? System.Array.Empty<string>();
        var predmetPodnikaniVr = primarniZaznamVr?.cinnosti?.predmetPodnikani?.Where(i => !i.datumVymazu.HasValue)?.Select(i => i.hodnota) ?? System.Array.Empty<string>();
        // Same lookup rule as the synchronous path: a missing court code or missing "cs" name
        // throws.
        var soudVr =
          (spisovaZnackaVr != null && ciselnikVr != null)
          ? ciselnikVr.polozkyCiselniku.First(i => i.kod == spisovaZnackaVr.soud).nazev.First(i => i.kodJazyka == "cs").nazev
          : string.Empty;
        var primarniZaznamRzp = ekonomickySubjektRzp?.zaznamy?.FirstOrDefault(i => i.primarniZaznam);
        var primarniZivnost = primarniZaznamRzp?.zivnosti?.FirstOrDefault(i => !i.datumZaniku.HasValue);
        var predmetPodnikaniRzp = primarniZivnost?.predmetPodnikani ?? string.Empty;
        var oborCinnostiRzp = primarniZivnost?.oboryCinnosti?.Where(i => !i.platnostDo.HasValue)?.Select(i => i.oborNazev) ?? System.Array.Empty<string>();
        // Mapping and fallback order are identical to the synchronous method.
        return new CompanyInfo {
          Name = ekonomickySubjekt.obchodniJmeno ?? string.Empty,
          NumID = ekonomickySubjekt.ico ?? string.Empty,
          NumTax = ekonomickySubjekt.dic ?? string.Empty,
          City = ekonomickySubjekt.sidlo.nazevObce ?? string.Empty,
          HouseNum = ekonomickySubjekt.sidlo.cisloDomovni?.ToString() ?? string.Empty,
          Street = ekonomickySubjekt.sidlo.nazevUlice ?? string.Empty,
          District = ekonomickySubjekt.sidlo.nazevCastiObce ?? string.Empty,
          ZIP = ekonomickySubjekt.sidlo.psc?.ToString() ?? ekonomickySubjekt.sidlo.pscTxt ?? string.Empty,
          CountryCode = ekonomickySubjekt.sidlo.kodStatu ?? string.Empty,
          NumReg =
            spisovaZnackaVr is not null
            ? $"{spisovaZnackaVr.oddil} {spisovaZnackaVr.vlozka}, {soudVr}"
            : string.Empty,
          LegalFormCode = ekonomickySubjekt.pravniForma ?? string.Empty,
          LineOfBusiness =
            oborCinnostiRzp.Any()
            ? string.Join(System.Environment.NewLine, oborCinnostiRzp)
            : string.IsNullOrEmpty(predmetPodnikaniRzp)
              ? string.Join(System.Environment.NewLine, predmetCinnostiVr.Union(predmetPodnikaniVr))
              : predmetPodnikaniRzp,
        };
      } catch (WebException ex) when (ex.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.NotFound) {
        // Null signals "not found" exactly as in the synchronous method.
        return null;
      }
    }

    // https://ares.gov.cz/swagger-ui/

    private static string APIBaseUrl => System.Environment.GetEnvironmentVariable("ARES_API_URL") ?? "https://ares.gov.cz/ekonomicke-subjekty-v-be/rest/";
    /// <summary>
    /// Uses default settings and is shared by every request and response this instance handles.
    /// </summary>
    private Newtonsoft.Json.JsonSerializer JsonSerializer = Newtonsoft.Json.JsonSerializer.Create();

    /// <summary>
    /// Gets the economic subject information.
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    private EkonomickySubjekt GetEkonomickySubjekt(string numID)
      => this.Get<EkonomickySubjekt>(ARESClient.APIBaseUrl + "ekonomicke-subjekty/" + System.Uri.EscapeDataString(numID));

    /// <summary>
    /// Gets the economic subject information.
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    private Task<EkonomickySubjekt> GetEkonomickySubjektAsync(string numID)
      => this.GetAsync<EkonomickySubjekt>(ARESClient.APIBaseUrl + "ekonomicke-subjekty/" + System.Uri.EscapeDataString(numID));

    /// <summary>
    /// Gets the economic subject information, type 'subjekt_zapsany_v_rzp'.
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    private EkonomickySubjektRzp GetEkonomickySubjektRzp(string numID)
      => this.Get<EkonomickySubjektRzp>(ARESClient.APIBaseUrl + "ekonomicke-subjekty-rzp/" + System.Uri.EscapeDataString(numID), ignoreException: true);

    /// <summary>
    /// Gets the economic subject information, type 'subjekt_zapsany_v_rzp'.
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    private Task<EkonomickySubjektRzp> GetEkonomickySubjektRzpAsync(string numID)
      => this.GetAsync<EkonomickySubjektRzp>(ARESClient.APIBaseUrl + "ekonomicke-subjekty-rzp/" + System.Uri.EscapeDataString(numID), ignoreException: true);

    /// <summary>
    /// Gets the economic subject information, type 'subjekt_zapsany_v_vr'.
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    private EkonomickySubjektVr GetEkonomickySubjektVr(string numID)
      => this.Get<EkonomickySubjektVr>(ARESClient.APIBaseUrl + "ekonomicke-subjekty-vr/" + System.Uri.EscapeDataString(numID));

    /// <summary>
    /// Gets the economic subject information, type 'subjekt_zapsany_v_vr'.
    /// </summary>
    /// <param name="numID">Czech identification number</param>
    private Task<EkonomickySubjektVr> GetEkonomickySubjektVrAsync(string numID)
      => this.GetAsync<EkonomickySubjektVr>(ARESClient.APIBaseUrl + "ekonomicke-subjekty-vr/" + System.Uri.EscapeDataString(numID));

    /// <summary>
    /// Deserializes directly from the response stream without buffering the text. With
    /// ignoreException, a 404 returns default(T), which is null for the contract classes. A 404
    /// without the flag, and every other error, propagates to the caller.
    /// </summary>
    private async Task<T> GetAsync<T>(string url, bool ignoreException = false) {
      try {
        // The using declarations dispose the reader, stream and client in reverse order once the
        // method returns, after deserialization has finished.
        using var webClient = new WebClient();
        using var stream = await webClient.OpenReadTaskAsync(url);
        using var streamReader = new StreamReader(stream);
        using var jsonReader = new JsonTextReader(streamReader);
        return this.JsonSerializer.Deserialize<T>(jsonReader);
      } catch (WebException ex) when (ex.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.NotFound && ignoreException) {
        // Reached only for a 404 when the caller opted in.
        return default(T);
      }
    }

    /// <summary>
    /// Blocking counterpart of GetAsync with the same 404 rule.
    /// </summary>
    private T Get<T>(string url, bool ignoreException = false) {
      try {
        using var webClient = new WebClient();
        using var stream = webClient.OpenRead(url);
        using var streamReader = new StreamReader(stream);
        using var jsonReader = new JsonTextReader(streamReader);
        return this.JsonSerializer.Deserialize<T>(jsonReader);
      } catch (WebException ex) when (ex.Response is HttpWebResponse response && response.StatusCode == HttpStatusCode.NotFound && ignoreException) {
        return default(T);
      }
    }

    /// <summary>
    /// Gets the ciselnik information.
    /// </summary>
    /// <param name="start">Start</param>
    /// <param name="pocet">Count. Limit.</param>
    /// <param name="zdroj">Source</param>
    /// <param name="kod">Code id</param>
    private Ciselnik GetCiselnik(int start, int pocet, string zdroj, string kod) {
      // The codebook search is a POST with a JSON filter rather than a GET.
      var url = ARESClient.APIBaseUrl + "ciselniky-nazevniky/vyhledat";
      // The filter carries paging (start offset and pocet as the limit) together with the codebook
      // source and code.
      var requestContract = new CiselnikyZakladniFiltr {
        start = start,
        pocet = pocet,
        zdrojCiselniku = zdroj,
        kodCiselniku = kod,
      };
      using var webClient = new WebClient();
      using var stringWriter = new StringWriter();
      using var jsonWriter = new JsonTextWriter(stringWriter);
      // The body is serialized to a string first because UploadString takes the request body as a
      // string.
      this.JsonSerializer.Serialize(jsonWriter, requestContract);
      var requestJson = stringWriter.ToString();
      // The encoding applies both to sending the body and to decoding the response text.
      webClient.Encoding = System.Text.Encoding.UTF8;
      // Without the JSON content type the endpoint would not read the body as JSON.
      webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
      // UploadString with no method argument sends a POST and returns the response body as text.
      var responseText = webClient.UploadString(url, requestJson);
      using var stringReader = new StringReader(responseText);
      using var jsonReader = new JsonTextReader(stringReader);
      var deserialized = this.JsonSerializer.Deserialize<CiselnikyNazevnikSeznam>(jsonReader);
      // The response holds a list of codebooks; First picks the one matching both source and code
      // and throws if none matches.
      return deserialized.ciselniky.First(i => i.zdrojCiselniku == zdroj && i.kodCiselniku == kod);
    }

    /// <summary>
    /// Gets the ciselnik information.
    /// </summary>
    /// <param name="start">Start</param>
    /// <param name="pocet">Count. Limit.</param>
    /// <param name="zdroj">Source</param>
    /// <param name="kod">Code id</param>
    private async Task<Ciselnik> GetCiselnikAsync(int start, int pocet, string zdroj, string kod) {
      // Asynchronous twin of GetCiselnik; any change to the request must be made in both.
      var url = ARESClient.APIBaseUrl + "ciselniky-nazevniky/vyhledat";
      var requestContract = new CiselnikyZakladniFiltr {
        start = start,
        pocet = pocet,
        zdrojCiselniku = zdroj,
        kodCiselniku = kod,
      };
      using var webClient = new WebClient();
      using var stringWriter = new StringWriter();
      using var jsonWriter = new JsonTextWriter(stringWriter);
      this.JsonSerializer.Serialize(jsonWriter, requestContract);
      var requestJson = stringWriter.ToString();
      webClient.Encoding = System.Text.Encoding.UTF8;
      webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
      // Only the network call is awaited; serializing the request and parsing the response run
      // synchronously.
      var responseText = await webClient.UploadStringTaskAsync(url, requestJson);
      using var stringReader = new StringReader(responseText);
      using var jsonReader = new JsonTextReader(stringReader);
      var deserialized = this.JsonSerializer.Deserialize<CiselnikyNazevnikSeznam>(jsonReader);
      // Same selection rule as the synchronous version: no matching codebook throws.
      return deserialized.ciselniky.First(i => i.zdrojCiselniku == zdroj && i.kodCiselniku == kod);
    }
  }
}
