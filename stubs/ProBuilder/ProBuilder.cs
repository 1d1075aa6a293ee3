// Stand-in for the mesh-modelling add-on's ProBuilder2.Common, with just the members that
// HighlightNearestFace calls: a plane generator and a mesh component that keeps its faces'
// colours. Nothing is drawn.
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis
    {
        Up
    }

    public static class pb_Constant
    {
        public static readonly Material DefaultMaterial = new Material(Shader.Find("Default-Diffuse"));
    }

    public class pb_Face
    {
        public pb_Face(int[] distinctIndices)
        {
            this.distinctIndices = distinctIndices;
        }

        /// <summary>The face's own vertex indices.</summary>
        public int[] distinctIndices { get; }

        public Color color { get; set; } = Color.white;
    }

    public class pb_Object : MonoBehaviour
    {
        public Vector3[] vertices { get; internal set; }

        public pb_Face[] faces { get; internal set; }

        /// <summary>The colour of each vertex, as set through its face.</summary>
        public Color[] colors { get; private set; }

        /// <summary>Nothing is drawn, so a face keeps no material.</summary>
        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
        }

        /// <summary>Builds the vertex colours from the faces' colours.</summary>
        public void ToMesh()
        {
            colors = new Color[vertices.Length];
            RefreshColors();
        }

        /// <summary>There is no renderer to hand the mesh to.</summary>
        public void Refresh()
        {
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            face.color = color;
        }

        public void RefreshColors()
        {
            foreach (pb_Face face in faces)
            {
                foreach (int i in face.distinctIndices)
                {
                    colors[i] = face.color;
                }
            }
        }
    }

    public static class pb_ShapeGenerator
    {
        /// <summary>
        /// A plane centred on its origin, facing up, cut into (widthCuts + 1) x
        /// (heightCuts + 1) quads, each with its own four vertices.
        /// </summary>
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            int columns = widthCuts + 1, rows = heightCuts + 1;
            float w = width / columns, h = height / rows;
            Vector3[] vertices = new Vector3[columns * rows * 4];
            pb_Face[] faces = new pb_Face[columns * rows];
            int v = 0;
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    float x = column * w - width / 2, y = row * h - height / 2;
                    faces[row * columns + column] = new pb_Face(new[] { v, v + 1, v + 2, v + 3 });
                    vertices[v++] = new Vector3(x, 0, y);
                    vertices[v++] = new Vector3(x + w, 0, y);
                    vertices[v++] = new Vector3(x, 0, y + h);
                    vertices[v++] = new Vector3(x + w, 0, y + h);
                }
            }
            pb_Object pb = new GameObject("Plane").AddComponent<pb_Object>();
            pb.vertices = vertices;
            pb.faces = faces;
            return pb;
        }
    }
}
