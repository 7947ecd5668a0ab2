// Stand-in for Unity's LayerMask (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; -1 for any other name.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}
