// Stand-in for the Unity engine's LayerMask (layer bit masks and layer names); not Unity's code.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] _names = new string[32];

        static LayerMask()
        {
            _names[0] = "Default";
            _names[1] = "TransparentFX";
            _names[2] = "Ignore Raycast";
            _names[4] = "Water";
            _names[5] = "UI";
        }

        private int _mask;

        public int value
        {
            get { return _mask; }
            set { _mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask._mask = intVal;
            return mask;
        }

        // The project's own layers are not known here: a user layer name gets the next free
        // slot from 8 up the first time it is asked for, and keeps it.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (_names)
            {
                for (int i = 0; i < 32; i++)
                {
                    if (_names[i] == layerName)
                    {
                        return i;
                    }
                }
                for (int i = 8; i < 32; i++)
                {
                    if (_names[i] == null)
                    {
                        _names[i] = layerName;
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
