using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests : GameTest
{
    // Builds a small scene in code, as the engine would load one, and loads it.
    static void Scene(Action build)
    {
        Host.RegisterScene("tools", build);
        GameTest.Run("load tools");
    }

    static UAZWP Point(string name, float x, float z)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, 0, z);
        return g.AddComponent<UAZWP>();
    }

    [Fact]
    public void ATrackIsARandomChainThatNeverStepsBackWithItsLength()
    {
        Scene(() =>
        {
            var p = new[] { Point("A", 0, 0), Point("B", 10, 0), Point("C", 10, 10), Point("D", 0, 10) };
            for (int i = 0; i < 4; i++) p[i].near = new[] { p[(i + 1) % 4], p[(i + 3) % 4], p[(i + 2) % 4] };
            new GameObject("Track").AddComponent<UAZTrack>();
        });
        var track = UnityEngine.Object.FindObjectOfType<UAZTrack>();
        track.Generate(8);
        Assert.Equal(8, track.track.Length);
        Assert.Contains(track.track[0], track.startPosition.GetComponent<UAZWP>().near);
        Assert.NotSame(track.startPosition.GetComponent<UAZWP>(), track.track[1]);
        for (int i = 1; i < 8; i++) Assert.Contains(track.track[i], track.track[i - 1].near);
        for (int i = 2; i < 8; i++) Assert.NotSame(track.track[i - 2], track.track[i]);
        float sum = 0;
        for (int i = 1; i < 8; i++) sum += Vector3.Distance(track.track[i - 1].transform.position, track.track[i].transform.position);
        Assert.Equal(sum, track.distance, 0.01f);
        Assert.Equal(track.track[0].transform.position, track.startPosition.transform.position + track.startPosition.transform.forward * Vector3.Distance(track.startPosition.transform.position, track.track[0].transform.position));

        Run("step 0.02");
        Assert.Contains(Gizmos.lines, l => l.from.y == 0.2f && l.color.b == 1);
    }

    [Fact]
    public void ImageEffectsHandTheirRampsToTheRenderer()
    {
        var ramp = new Texture2D(4, 1) { name = "ramp" };
        Scene(() =>
        {
            var cam = new GameObject("Camera");
            cam.AddComponent<Camera>();
            var g = cam.AddComponent<GrayscaleEffect>();
            g.textureRamp = ramp;
            g.rampOffset = 0.3f;
        });
        Run("step 0.02");
        Assert.Same(ramp, Graphics.lastMaterial.GetTexture("_RampTex"));
        Assert.Equal(0.3f, Graphics.lastMaterial.GetFloat("_RampOffset"));

        Scene(() =>
        {
            var cam = new GameObject("Camera");
            cam.AddComponent<Camera>();
            cam.AddComponent<ColorCorrectionEffect>().textureRamp = ramp;
        });
        Graphics.lastMaterial = null;
        Run("step 0.02");
        Assert.Equal("ColorCorrectionEffect", Graphics.lastMaterial.name);
        Assert.Same(ramp, Graphics.lastMaterial.GetTexture("_RampTex"));
        Assert.NotNull(Graphics.lastSource);
    }

    [Fact]
    public void ABillboardIsARealPngWithBlackMadeTransparent()
    {
        Directory.CreateDirectory(Application.dataPath + "/Billboards");
        var file = Application.dataPath + "/Billboards/billboard.png";
        File.Delete(file);
        Scene(() =>
        {
            new GameObject("Camera").AddComponent<Camera>();
            var obj = new GameObject("Tree");
            obj.AddComponent<MeshRenderer>();
            var b = new GameObject("Billboard").AddComponent<MakeBillboard>();
            b.objectToRender = obj;
            b.imageWidth = 64;
            b.imageHeight = 32;
        });
        Run("step 0.04");
        var cam = UnityEngine.Object.FindObjectOfType<Camera>();
        Assert.True(cam.orthographic);
        Assert.Equal(64f / Screen.width, cam.rect.width, 0.001f);
        var png = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        Assert.Equal((64, 32), (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]));
        var idat = png.Skip(41).Take(png[33] << 24 | png[34] << 16 | png[35] << 8 | png[36]).ToArray();
        var raw = new MemoryStream();
        new ZLibStream(new MemoryStream(idat), CompressionMode.Decompress).CopyTo(raw);
        var rows = raw.ToArray();
        Assert.Equal(32 * (1 + 64 * 4), rows.Length);
        Assert.All(Enumerable.Range(0, 32 * 64), i => Assert.Equal(0, rows[i / 64 * 257 + 1 + i % 64 * 4 + 3]));
    }

    [Fact]
    public void F9TakesAScreenshotUnderTheFirstFreeName()
    {
        File.WriteAllText("screenshot1.png", "");
        File.Delete("screenshot2.png");
        Scene(() => new GameObject("Shots").AddComponent<TakeScreenshot>());
        Run("step 0.02");
        Assert.False(File.Exists("screenshot2.png"));
        Run("key f9", "step 0.02");
        var png = File.ReadAllBytes("screenshot2.png");
        Assert.Equal(0x89, png[0]);
        File.Delete("screenshot1.png");
        File.Delete("screenshot2.png");
    }

    [Fact]
    public void OneFingerPansAndTwoFingersZoomAndTurn()
    {
        Host.SetScreen(1000, 1000);
        Scene(() =>
        {
            var cam = new GameObject("TouchCam").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5;
            cam.gameObject.AddComponent<TouchCamera>();
        });
        var t = GameObject.Find("TouchCam").transform;
        Run("touch 500 500", "touch 400 500");
        Assert.Equal(1f, t.position.x, 0.01f);
        Run("touch", "step 0.02", "touch 400 500 600 500", "touch 300 500 700 500");
        Assert.Equal(2.5f, t.GetComponent<Camera>().orthographicSize, 0.01f);
        Run("touch 500 300 500 700");
        Assert.Equal(270f, t.eulerAngles.z, 0.5f);
    }

    [Fact]
    public void TheCityNamesCarsHidesMarkersAndDrawsRouteLinks()
    {
        City();
        Assert.InRange(int.Parse(Get<Cameras>("Car_player").name_car), 0, 10000);
        Assert.False(Get<MeshRenderer>("ManPoint").enabled);
        var a = new GameObject("point_car").AddComponent<Point_car>();
        a.next = new[] { new GameObject("next") };
        a.next[0].transform.position = new Vector3(3, 0, 0);
        Run("step 0.02");
        Assert.Contains(Gizmos.lines, l => l.from == new Vector3(0, 5, 0) && l.to == new Vector3(3, 5, 0) && l.color.g == 1);
    }
}
