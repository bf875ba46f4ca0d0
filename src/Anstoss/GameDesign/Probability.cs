/*
 * Declares a content entry from the SOPackages library that carries one float value.
 */
using FenteRex.SOPackages;

namespace Anstoss.GameDesign {
    public class Probability : Content {
        public float Data;

    }
}
