/*
 * These xUnit tests cover the launcher helpers. A short-lived HttpListener checks the HEAD probe,
 * temp files check JSON reading and the encrypted text, and the built exe is loaded by reflection
 * to reach its internal resource property.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using garvizo;
using Xunit;

public class LauncherTests
{
    //Window1.GetRemoteVerPath / LoadGameConfig: only a file the CDN answers with 200 is taken
    [Fact]
    public void HttpFileExistIsTrueOnlyForAServedFile()
    {
        // Binding to port 0 lets the OS pick a free port. The probe is stopped at once so that
        // HttpListener can take that port for the CDN prefix.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string cdn = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/ub02/cn/pc/w21/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(cdn);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                // Only paths ending in pc_ver_2.txt get 200; any other path under the prefix gets
                // 404, which HttpFileExist turns into false.
                context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith("/pc_ver_2.txt") ? 200 : 404;
                context.Response.Close();
            }
        });

        Assert.True(DownLoadUtil.HttpFileExist(cdn + "pc_ver_2.txt"));
        Assert.False(DownLoadUtil.HttpFileExist(cdn + "pc_ver_3.txt"));
        listener.Close();
        // After Close nothing is listening, so the connection fails and the same served name now
        // reads as false.
        Assert.False(DownLoadUtil.HttpFileExist(cdn + "pc_ver_2.txt"));
    }

    //Window1.OnIniDownLoad: zipVer is read, and the whole text is encrypted for the game
    [Fact]
    public void VersionFileGivesZipVerAndItsEncryptedText()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "{\"zipVer\":3}");
        string origin;
        VersionData ver = JsonHelper.ReadJson(path, out origin);

        Assert.Equal(3, ver.zipVer);
        // origin is exactly the text that was written, so the ciphertext follows the file's bytes,
        // not the parsed zipVer.
        Assert.Equal("kl6MSTf6xI/OHfxzdjT8gU==", DESCrypter.Encrypt(origin, "DES_KEY_PLACEHOLDER"));
    }

    [Fact]
    public void FileThatIsNotJsonGivesNull()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "<html>not found</html>");
        string origin;

        Assert.Null(JsonHelper.ReadJson(path, out origin));
        // The raw text still comes back even though parsing returned null.
        Assert.Equal("<html>not found</html>", origin);
    }

    //App.OnResolveAssembly loads this from garvizo.exe, built by the README's command
    [Fact]
    public void ExeHoldsSharpZipLibForTheResolver()
    {
        string exe = Path.Combine(AppContext.BaseDirectory, "../../../../src/bin/Debug/net48/garvizo.exe");
        Type resources = Assembly.LoadFrom(exe).GetType("garvizo.Properties.Resources");
        // The property is internal and static, so it is found with NonPublic | Static and read
        // with a null target.
        byte[] dll = (byte[])resources.GetProperty("ICSharpCode_SharpZipLib", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        // Loading the bytes with Assembly.Load proves they form a loadable assembly with the
        // expected name.
        Assert.Equal("ICSharpCode.SharpZipLib", Assembly.Load(dll).GetName().Name);
    }
}
