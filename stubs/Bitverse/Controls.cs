// Stand-in for the Bitverse GUI library (Bitverse.Unity.Gui): the control kinds the project uses.
using System.Collections.Generic;
using UnityEngine;

namespace Bitverse.Unity.Gui
{
    public class BitGroup : BitControl
    {
        public Texture bgImage;

        public void FindAllControls(List<BitControl> list)
        {
            Walk(transform, c => { list.Add(c); return false; });
        }
    }

    public class BitWindow : BitGroup { }
    public class BitLabel : BitControl { }
    public class BitScrollView : BitControl { }
    public class BitSprite : BitControl { }

    public class BitModelViewer : BitControl
    {
        public GameObject target;
    }
}
