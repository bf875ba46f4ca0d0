/*
 * Declares a library Container asset that can be created from the Anstoss editor menu and adds
 * nothing of its own.
 */
using FenteRex.SOPackages;
using UnityEngine;

namespace Anstoss.GameDesign {
    [CreateAssetMenu(fileName = "new ProbabilityContainer", menuName = "Anstoss/Probability Container")]
    public class ProbabilityContainer : Container {

    }
}
