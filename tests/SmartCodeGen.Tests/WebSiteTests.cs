/*
 * Drives the running example site over HTTP. It fetches the page, checks that the editors and the
 * table list appear, then posts the form back with chosen values. It checks both the HTML answer
 * and the generated file on disk. Post copies the hidden state fields from the fetched page, so
 * every post must follow a fresh Get. The class fixture starts the site once for both tests.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace SmartCodeGen.Tests
{
    /// <summary>
    /// The example site in its host: the editors from the map file, and generation through the
    /// template, in the browser's answer and in the written file.
    /// </summary>
    public class WebSiteTests : IClassFixture<SiteFixture>
    {
        #region Helpers
        private static string Hidden(string page, string name)
        {
            // Returns an empty string when no hidden field with that id is on the page, because an
            // unmatched Regex gives an empty group value.
            return Regex.Match(page, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static string Post(string page, string outputFolder, string classNamespace)
        {
            NameValueCollection form = new NameValueCollection();
            form["__VIEWSTATE"] = Hidden(page, "__VIEWSTATE");
            form["__EVENTVALIDATION"] = Hidden(page, "__EVENTVALIDATION");
            form["OutputFolder$Value"] = outputFolder;
            form["Modifier$Value"] = "Internal";
            form["Namespace$Value"] = classNamespace;
            form["Tables$ConnectionString"] = "Data Source=127.0.0.1,14330;Initial Catalog=Northwind;User ID=sa;Password=any";
            form["Tables$Table"] = "Products";
            // Sending the button's name and value makes the postback count as a click on Generate.
            form["Generate"] = "Generate";
            using (WebClient client = new WebClient())
                return Encoding.UTF8.GetString(client.UploadValues(SiteFixture.Address, form));
        }

        private static string Get()
        {
            using (WebClient client = new WebClient())
                return client.DownloadString(SiteFixture.Address);
        }
        #endregion

        [Fact]
        public void PageShowsEditorsAndGeneratesTheTableClass()
        {
            string page = Get();
            Assert.Contains("name=\"OutputFolder$Value\"", page);
            Assert.Contains("<option value=\"Internal\">Internal</option>", page);
            Assert.Contains("name=\"Namespace$Value\"", page);
            Assert.Contains("<option value=\"Products\">Products</option>", page);
            // A fresh GUID folder that does not exist yet, so reading Products.cs from it proves
            // the site created it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            string answer = Post(page, folder, "Demo.Models");

            Assert.Contains("namespace Demo.Models", answer);
            Assert.Contains("internal class Products", answer);
            string code = File.ReadAllText(Path.Combine(folder, "Products.cs"));
            Assert.Contains("internal class Products", code);
            Assert.Contains("private System.Decimal _UnitPrice = 0;", code);
            Assert.Contains("public System.DateTime AddedOn", code);
        }

        [Fact]
        public void EmptyMandatoryStringRefusesToGenerate()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            string answer = Post(Get(), folder, string.Empty);

            Assert.Contains("Namespace is required.", answer);
            Assert.DoesNotContain("class Products", answer);
            // The folder is new and unique, so its absence shows nothing was written for the
            // refused request.
            Assert.False(Directory.Exists(folder));
        }
    }
}
