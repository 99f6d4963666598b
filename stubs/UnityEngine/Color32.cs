// Stand-in for Unity's UnityEngine.Color32 (engine stand-in, written from the game's callers).
namespace UnityEngine
{
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte pR, byte pG, byte pB, byte pA)
        {
            r = pR;
            g = pG;
            b = pB;
            a = pA;
        }

        public static implicit operator Color32(Color pC)
        {
            return new Color32((byte)(Mathf.Clamp01(pC.r) * 255f), (byte)(Mathf.Clamp01(pC.g) * 255f),
                (byte)(Mathf.Clamp01(pC.b) * 255f), (byte)(Mathf.Clamp01(pC.a) * 255f));
        }

        public static implicit operator Color(Color32 pC)
        {
            return new Color(pC.r / 255f, pC.g / 255f, pC.b / 255f, pC.a / 255f);
        }

        public override string ToString()
        {
            return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
