// Stand-in for HighlightPlus's HighlightEffect (nothing is drawn): only the highlighted state the game's scripts set.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour
    {
            private bool isHighlighted;

        public bool highlighted
        {
            get { return isHighlighted; }
            set { isHighlighted = value; }
        }
    }
}
