/*
 * Checks three standalone helpers on the running app: the camera snapshot taken on Space, saving
 * and loading a sprite reference with S and L, and the layout scripts that size and rotate objects
 * as time passes.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using UnityEngine;
using Xunit;

public class HelperTests : App
{
    [Fact]
    public void SpaceKeyTakesOneCameraSnapshot()
    {
        Do("key Space");
        string snap = Assert.Single(Directory.GetFiles(Path.Combine(Data, "snapShots")));
        Assert.Contains("snap_256×256_", snap);
        // Offset 16 of a PNG holds the big-endian width from its header chunk, so this confirms an
        // image 256 pixels wide.
        Assert.Equal(256, BinaryPrimitives.ReadInt32BigEndian(File.ReadAllBytes(snap).AsSpan(16)));
        Assert.False(Find<SnapShotCamera>().snapCam.gameObject.activeSelf);
    }

    [Fact]
    public void SpriteIsSavedAsItsReferenceAndLoadedBack()
    {
        GetNews news = Find<GetNews>();
        Sprite sprite = news.image.sprite;
        Do("key S");
        Assert.Contains("\"instanceID\"", File.ReadAllText(Path.Combine(Saved, "sprite.json")));
        news.image.sprite = null;
        Do("key L");
        Assert.Same(sprite, news.image.sprite);
    }

    [Fact]
    public void LayoutHelpersFitTheirParentAndRotate()
    {
        SetSize size = Find<SetSize>();
        var rect = (RectTransform)size.transform;
        Assert.Equal(new Vector2(300, 150), rect.sizeDelta);
        size.SetSquare = true;
        Do("wait 0.05");
        // Square mode gives 200 × 200; size mode keeps FirstSize's 4:1 shape, doubled here to 800
        // × 200.
        Assert.Equal(new Vector2(200, 200), rect.sizeDelta);
        size.SetSizeXY = true;
        size.FirstSize = new Vector2(400, 100);
        Do("wait 0.05");
        Assert.Equal(new Vector2(800, 200), rect.sizeDelta);
        float z = Find<RotateObject>().transform.localEulerAngles.z;
        Do("wait 0.1");
        // Waiting 0.1 s turns the object by 4 degrees about z.
        Assert.Equal(z + 4, Find<RotateObject>().transform.localEulerAngles.z);
    }
}
