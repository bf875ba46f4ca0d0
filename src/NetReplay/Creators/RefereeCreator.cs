/*
 * Creates the match referee from the referee prefab through HumanCreator, passing no uniform
 * texture, unlike PlayerCreator.
 */
using NetReplay.RuntimeModel;
using NetReplay.XmlClasses.Incidents;
using UnityEngine;

namespace NetReplay.Creators
{
    public class RefereeCreator : HumanCreator
    {
        public RefereeCreator(GameObject container) : base(container, ResourceWorks.LoadRefereePrefab())
        {
        }

        /// <summary>
        /// Takes the whole match rather than a player record.
        /// </summary>
        public RuntimeReferee InstantiateReferee(Match match)
        {
            RuntimeReferee runtimeReferee = new RuntimeReferee(match);
            runtimeReferee.AnimationWithState = InstantiateHuman(runtimeReferee, null);
            return runtimeReferee;
        }
    }
}
