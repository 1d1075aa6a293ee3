/*
 * Drives two add-on scenes through the Play base class's Run command scripts and checks their
 * results through Get. One test follows the wheel's material float and spin under arrow keys; the
 * other checks that exactly one face of a 26 by 26 plane is coloured blue under the moving cube,
 * and that the face coloured before it turns white.
 */
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using Xunit;

public class AddOnTests : Play
{
    static float Motion()
    {
        // Reading material gives this renderer its own copy on the first read, so every later read
        // sees the same instance the scene writes to.
        return Get<Renderer>("Wheel").material.GetFloat(Shader.PropertyToID("_MotionAmount"));
    }

    [Fact]
    public void ArrowKeysSpinTheWheelAndItsMotionAmountFollowsClamped()
    {
        Run("scene Wheel", "key UpArrow 1");
        Assert.Equal(0.12f, Motion(), 3);
        Assert.Equal(-12f, Get<Rigidbody>("Wheel").angularVelocity.x, 1);

        Run("key UpArrow 2");
        // After two more seconds the value reaches its ceiling of 0.25. It is compared without a
        // precision argument, so the clamp must land on 0.25 exactly.
        Assert.Equal(0.25f, Motion());

        Run("key DownArrow 5");
        Assert.Equal(-0.24f, Motion(), 3);
        Run("key DownArrow 2");
        // Spinning the other way goes through negative values such as -0.24 and stops at the floor
        // of -0.25.
        Assert.Equal(-0.25f, Motion());
    }

    [Fact]
    public void TheFaceUnderTheWanderingCubeTurnsBlueAndTheLastOneWhite()
    {
        Run("scene NearestFace");
        Transform cam = Camera.main.transform;
        Assert.Equal(new Vector3(25, 40, 0), cam.position);
        Assert.Equal(65f, cam.eulerAngles.x, 2);
        pb_Object plane = Get<pb_Object>("Plane");
        Assert.Equal(26 * 26, plane.faces.Length);

        pb_Face last = null;
        foreach (string wait in new[] { "wait 0", "wait 3" })
        {
            Run(wait);
            Vector3 cube = Get<Transform>("Cube").position;
            // Exactly one face may carry the blue colour at each check; a second blue face would
            // fail Assert.Single.
            pb_Face blue = Assert.Single(plane.faces, f => f.color == Color.blue);
            Vector3[] corners = blue.distinctIndices.Select(i => plane.transform.TransformPoint(plane.vertices[i])).ToArray();
            // The cube's x and z must lie within the bounding box of the blue face's corners in
            // world space; y is not checked.
            Assert.InRange(cube.x, corners.Min(v => v.x), corners.Max(v => v.x));
            Assert.InRange(cube.z, corners.Min(v => v.z), corners.Max(v => v.z));
            Assert.All(blue.distinctIndices, i => Assert.Equal(Color.blue, plane.colors[i]));
            // On the first pass there is no earlier face. After that, the face that was blue must
            // be a different face and must now be white.
            Assert.True(last == null || last != blue && last.color == Color.white);
            last = blue;
        }
    }
}
