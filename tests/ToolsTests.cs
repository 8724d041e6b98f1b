/*
 * Checks the tools scene: the UAZ track generator, image effect materials, the billboard PNG
 * writer, the F9 screenshot name, touch camera gestures and some city setup. The results are read
 * back through Run's show command, Gizmos.lines and files on disk. The billboard file is parsed by
 * hand following the PNG layout.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests : GameTest
{
    [Fact]
    public void ATrackIsARandomChainThatNeverStepsBackWithItsLength()
    {
        Run("load tools", "press Track UAZTrack.Generate 8");
        var track = Get<UAZTrack>("Track");
        Assert.Equal(8, track.track.Length);
        // Each track point is in the previous point's near list, the first being a neighbour of
        // the start. No point repeats the one two steps back.
        Assert.Contains(track.track[0], track.startPosition.GetComponent<UAZWP>().near);
        Assert.NotSame(track.startPosition.GetComponent<UAZWP>(), track.track[1]);
        for (int i = 1; i < 8; i++) Assert.Contains(track.track[i], track.track[i - 1].near);
        for (int i = 2; i < 8; i++) Assert.NotSame(track.track[i - 2], track.track[i]);
        float sum = 0;
        for (int i = 1; i < 8; i++) sum += Vector3.Distance(track.track[i - 1].transform.position, track.track[i].transform.position);
        // The reported distance is the sum of the seven segment lengths between the eight points,
        // shown with at most two decimals.
        Assert.Equal("Track UAZTrack.distance = " + sum.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), Run("show Track UAZTrack.distance"));
        // The first point lies straight along the start's forward direction, at its own distance
        // from the start.
        Assert.Equal(track.track[0].transform.position, track.startPosition.transform.position + track.startPosition.transform.forward * Vector3.Distance(track.startPosition.transform.position, track.track[0].transform.position));
        Assert.Contains(Gizmos.lines, l => l.from.y == 0.2f && l.color.b == 1);
    }

    [Fact]
    public void ImageEffectsHandTheirRampsToTheRenderer()
    {
        Run("load tools");
        Assert.Equal("GrayscaleCamera Camera.imageEffect = GrayscaleEffect (Material, _RampTex GrayRamp (Texture2D), _RampOffset 0.1)", Run("show GrayscaleCamera Camera.imageEffect"));
        Assert.Equal("RampCamera Camera.imageEffect = ColorCorrectionEffect (Material, _RampTex ColorRamp (Texture2D))", Run("show RampCamera Camera.imageEffect"));
    }

    [Fact]
    public void ABillboardIsARealPngWithBlackMadeTransparent()
    {
        // The old billboard is deleted so that the file read later must be freshly written.
        var file = Application.dataPath + "/Billboards/billboard.png";
        File.Delete(file);
        Run("load tools", "step 0.02");
        var cam = Get<Camera>("Camera");
        Assert.True(cam.orthographic);
        // The capture camera is orthographic with a viewport 64 pixels wide.
        Assert.Equal(64f / Screen.width, cam.rect.width, 0.001f);
        var png = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        // In PNG the IHDR chunk holds width and height as big-endian integers at bytes 16 to 23,
        // which here read 64 by 32.
        Assert.Equal((64, 32), (png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]));
        // The chunk after IHDR has its length at bytes 33 to 36 and its data from byte 41, after 4
        // length bytes and 4 type bytes. This read expects a single IDAT chunk there.
        var idat = png.Skip(41).Take(png[33] << 24 | png[34] << 16 | png[35] << 8 | png[36]).ToArray();
        var raw = new MemoryStream();
        new ZLibStream(new MemoryStream(idat), CompressionMode.Decompress).CopyTo(raw);
        var rows = raw.ToArray();
        // Each of the 32 rows is one filter byte plus 64 RGBA pixels, which is 257 bytes.
        Assert.Equal(32 * (1 + 64 * 4), rows.Length);
        // Pixel i is in row i/64, at offset 1 + (i%64)*4, and its alpha is 3 bytes further on. For
        // example, i = 65 gives byte 257 + 1 + 4 + 3 = 265.
        Assert.All(Enumerable.Range(0, 32 * 64), i => Assert.Equal(0, rows[i / 64 * 257 + 1 + i % 64 * 4 + 3]));
    }

    [Fact]
    public void F9TakesAScreenshotUnderTheFirstFreeName()
    {
        // An existing screenshot1.png means F9 must write screenshot2.png, and nothing is written
        // before the key press.
        File.WriteAllText("screenshot1.png", "");
        File.Delete("screenshot2.png");
        City();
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
        Run("load tools");
        var t = Obj("TouchCamera").transform;
        // On a 1000-pixel screen, dragging one finger 100 pixels left moves the camera 1 unit
        // along x.
        Run("touch 500 500", "touch 400 500");
        Assert.Equal(1f, t.position.x, 0.01f);
        // A touch command with no points lifts every finger. Spreading two fingers from 200 to 400
        // pixels apart gives an orthographic size of 2.5, and turning the pair to vertical sets z
        // to 270.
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
        // A green gizmo line links the route points at x 40 and x 60, both at y 5.5.
        Assert.Contains(Gizmos.lines, l => l.from == new Vector3(40, 5.5f, -15) && l.to == new Vector3(60, 5.5f, -15) && l.color.g == 1);
    }
}
