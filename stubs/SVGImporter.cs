// Stand-in for the SVGImporter package: vector art assets (named placeholders for the missing art),
// the UI image and scene renderer that show them, and the collider built from their outline.
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : Object
    {
        public SVGAsset(string name) { this.name = name; }
    }

    public class SVGImage : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public SVGAsset vectorGraphics;
    }

    public class SVGRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public SVGAsset vectorGraphics;
    }

    public class SVGCollider2D : Collider2D
    {
        public float quality;
    }
}
