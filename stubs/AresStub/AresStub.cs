// Local stand-in for the ARES REST API (ekonomicke-subjekty-v-be/rest/): serves the four calls
// that ARESClient makes, computed from a JSON data file. Usage: AresStub <prefix> <data file>
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

public static class AresStub {
  public static void Main(string[] args) {
    AresStub.Start(args[0], args[1]);
    System.Console.WriteLine("ARES stand-in listening on " + args[0]);
    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
  }

  /// <summary>
  /// Starts serving the data file's records on the URL prefix, in the background.
  /// </summary>
  /// <param name="prefix">URL prefix to listen on, e.g. http://127.0.0.1:5080/</param>
  /// <param name="dataFile">Path of the JSON data file</param>
  public static void Start(string prefix, string dataFile) {
    var data = JObject.Parse(File.ReadAllText(dataFile));
    var basePath = new System.Uri(prefix).AbsolutePath;
    var listener = new HttpListener();
    listener.Prefixes.Add(prefix);
    listener.Start();
    Task.Run(() => {
      while (listener.IsListening) {
        var context = listener.GetContext();
        var route = context.Request.Url.AbsolutePath.Substring(basePath.Length);
        AresStub.Respond(context.Response, AresStub.Answer(data, context.Request.HttpMethod, route, context.Request.InputStream));
      }
    });
  }

  /// <summary>
  /// Computes the JSON answer to a call, or null when there is none (404).
  /// </summary>
  private static JToken Answer(JObject data, string method, string route, Stream body) {
    if (method == "POST" && route == "ciselniky-nazevniky/vyhledat") {
      var filter = JObject.Parse(new StreamReader(body).ReadToEnd());
      var ciselniky = data["ciselniky"]
        .Where(i => (string)i["zdrojCiselniku"] == (string)filter["zdrojCiselniku"] && (string)i["kodCiselniku"] == (string)filter["kodCiselniku"])
        .ToArray();
      return new JObject {
        ["pocetCelkem"] = ciselniky.Length,
        ["ciselniky"] = new JArray(ciselniky.Skip((int)filter["start"]).Take((int)filter["pocet"])),
      };
    }
    var parts = route.Split('/');
    return method == "GET" && parts.Length == 2 && parts[0].StartsWith("ekonomicke-subjekty")
      ? data[parts[0]]?[System.Uri.UnescapeDataString(parts[1])]
      : null;
  }

  private static void Respond(HttpListenerResponse response, JToken answer) {
    if (answer is null) {
      response.StatusCode = (int)HttpStatusCode.NotFound;
    } else {
      var bytes = System.Text.Encoding.UTF8.GetBytes(answer.ToString());
      response.ContentType = "application/json; charset=utf-8";
      response.OutputStream.Write(bytes, 0, bytes.Length);
    }
    response.Close();
  }
}
