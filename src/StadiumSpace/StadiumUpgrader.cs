/*
 * Schedules and advances stadium construction work for buildings, interior parts and sector
 * components. Each target has a FIFO queue of StadiumUpgrade entries in one of three dictionaries,
 * which the constructor takes from GameManager.Instance.Data; ScheduleNewUpgrade appends to a
 * queue and flags the target as upgrading. OnTurnStart counts down only the head entry of every
 * queue by one day, applies finished entries through the Stadium's Upgrade methods and drops
 * emptied queues, clearing the flag. The query methods read the same queues to return copies, the
 * highest scheduled stage, and whether the work counts as an upgrade or a renovation.
 */
using System.Collections.Generic;
using System.Linq;
using StadiumSpace;

namespace StadiumSpace
{
    /// <summary>
    /// handles scheduling of Building upgrades
    /// </summary>
    public class StadiumUpgrader
    {
        /// <summary>
        /// current stadium state (ref)
        /// </summary>
        private Stadium TargetStadium;

        /// <summary>
        /// All building currently being upgraded and what upgrade step comes next
        /// key: Building
        /// Queue of steps
        /// </summary>
        private Dictionary<Stadium.BuildingID, Queue<StadiumUpgrade>> BuildingsUpgrades = new Dictionary<Stadium.BuildingID, Queue<StadiumUpgrade>>();

        /// <summary>
        /// All interior parts currently being upgraded and what upgrade step comes next.
        /// </summary>
        private Dictionary<Stadium.InteriorID, Queue<StadiumUpgrade>> InteriorUpgrades = new Dictionary<Stadium.InteriorID, Queue<StadiumUpgrade>>();

        /// <summary>
        /// All stadium sector upgrades and the details of their component
        /// </summary>
        public Dictionary<System.Tuple<Stadium.SectorID, Stadium.SectorComponentID>, Queue<StadiumUpgrade>> SectorUpgrades = new Dictionary<System.Tuple<Stadium.SectorID, Stadium.SectorComponentID>, Queue<StadiumUpgrade>>();

        /// <summary>
        /// list of upgrades scheduled. For save
        /// </summary>
        public List<int> stadiumUgradesIDs = new List<int>();

        /// <summary>
        /// upgrade system for the stadium
        /// </summary>
        /// <param name="targetStadium">According stadium</param>
        public StadiumUpgrader(Stadium targetStadium)
        {
            // Kept so that scheduling and completion can set IsUpgrading flags and apply finished
            // upgrades on this stadium.
            TargetStadium = targetStadium;

            // Replaces the empty dictionaries from the field initializers with the ones held in
            // GameManager.Instance.Data, so scheduled work is read from and written to that data
            // rather than starting empty. GameManager.Instance must therefore exist before
            // construction.
            BuildingsUpgrades = GameManager.Instance.Data.BuildingsUpgrades;
            InteriorUpgrades = GameManager.Instance.Data.InteriorUpgrades;
            SectorUpgrades = GameManager.Instance.Data.SectorUpgrades;
        }

        /// <summary>
        /// passes a day
        /// </summary>
        public void OnTurnStart()
        {
            // Each call advances all queues by exactly one day, so it must run once per turn; a
            // second call in the same turn would shorten every running upgrade by another day.
            PassDay();
        }

        private void PassDay()
        {
            //decrease remaining duration
            UpdateBuildingUpgrades();
            UpdateInteriorUpgrades();
            UpdateSectorUpgrades();
        }

        /// <summary>
        /// schedule a new upgrade (building)
        /// </summary>
        public void ScheduleNewUpgrade(Stadium.BuildingID type, StadiumUpgrade upgrade)
        {
            Queue<StadiumUpgrade> upgradeQueue;
            // Upgrades for one building collect in a single queue and run one after another in
            // scheduling order; only the first entry counts down.
            bool foundIt = BuildingsUpgrades.TryGetValue(type, out upgradeQueue);

            if (foundIt)
            {
                upgradeQueue.Enqueue(upgrade);
            }
            else
            {
                upgradeQueue = new Queue<StadiumUpgrade>();
                upgradeQueue.Enqueue(upgrade);
                BuildingsUpgrades.Add(type, upgradeQueue);
            }
            // The flag is set on every call, including appends, and is cleared only in
            // UpdateBuildingUpgrades once the queue has been fully worked off.
            TargetStadium.Buildings[type].IsUpgrading = true;

        }

        /// <summary>
        /// schedule a new Interior upgrade
        /// </summary>
        /// <param name="type">the interior part</param>
        /// <param name="upgrade">upgrade details</param>
        public void ScheduleNewUpgrade(Stadium.InteriorID type, StadiumUpgrade upgrade)
        {
            Queue<StadiumUpgrade> upgradeQueue;
            bool foundIt = InteriorUpgrades.TryGetValue(type, out upgradeQueue);
            if (foundIt)
            {
                upgradeQueue.Enqueue(upgrade);
            }
            else
            {
                upgradeQueue = new Queue<StadiumUpgrade>();
                upgradeQueue.Enqueue(upgrade);
                InteriorUpgrades.Add(type, upgradeQueue);
                // Logged only when a new queue is created, not when an upgrade is appended to an
                // existing one.
                UnityEngine.Debug.Log("Added new InteriorUpgrade, type " + type.ToString() + " | dur: " + upgrade.UpgradeDuration);
            }
            TargetStadium.Interior[type].IsUpgrading = true;

        }

        /// <summary>
        /// schedule a new Sector upgrade
        /// </summary>
        /// <param name="sectorType">the sector</param>
        /// <param name="sectorComponent">the component of the sector</param>
        /// <param name="upgrade">upgrade details</param>
        public void ScheduleNewUpgrade(Stadium.SectorID sectorType, Stadium.SectorComponentID sectorComponent, StadiumUpgrade upgrade)
        {
            Queue<StadiumUpgrade> upgradeQueue;
            // System.Tuple compares by its items, so a newly built key finds a queue stored under
            // an equal tuple.
            System.Tuple<Stadium.SectorID, Stadium.SectorComponentID> sectorTuple = new System.Tuple<Stadium.SectorID, Stadium.SectorComponentID>(sectorType, sectorComponent);
            bool foundIt = SectorUpgrades.TryGetValue(sectorTuple, out upgradeQueue);
            if (foundIt)
            {
                upgradeQueue.Enqueue(upgrade);
            }
            else
            {
                upgradeQueue = new Queue<StadiumUpgrade>();
                upgradeQueue.Enqueue(upgrade);
                SectorUpgrades.Add(sectorTuple, upgradeQueue);
            }
            // The flag belongs to the whole sector, not to one component, so the queues of several
            // components of one sector share it. UpdateSectorUpgrades accounts for this when
            // clearing it.
            TargetStadium.Sectors[sectorType].IsUpgrading = true;
        }

        /// <summary>
        /// Returns a copy of the scheduled upgrade list (if existing)
        /// </summary>
        public List<StadiumUpgrade> GetScheduledUpgradeList(Stadium.SectorID sectorType, Stadium.SectorComponentID sectorComponent)
        {
            Queue<StadiumUpgrade> upgradeQueue;
            System.Tuple<Stadium.SectorID, Stadium.SectorComponentID> sectorTuple = new System.Tuple<Stadium.SectorID, Stadium.SectorComponentID>(sectorType, sectorComponent);

            if (SectorUpgrades.TryGetValue(sectorTuple, out upgradeQueue))
            {
                // The list is new, but its elements are the same StadiumUpgrade objects held in
                // the queue. The Peek().UpgradeDuration decrement in the update methods only
                // compiles for a reference type, so changing an element of the returned list
                // changes the scheduled upgrade.
                return new List<StadiumUpgrade>(upgradeQueue);
            }
            // Returns null, not an empty list, when nothing is scheduled; the target-stage methods
            // rely on this check.
            return null;
        }

        /// <summary>
        /// Returns a copy of the scheduled upgrade list (if existing)
        /// </summary>
        public List<StadiumUpgrade> GetScheduledUpgradeList(Stadium.BuildingID type)
        {
            Queue<StadiumUpgrade> upgradeQueue;

            if (BuildingsUpgrades.TryGetValue(type, out upgradeQueue))
            {
                return new List<StadiumUpgrade>(upgradeQueue);
            }

            return null;

        }

        /// <summary>
        /// Returns a copy of the scheduled upgrade list (if existing)
        /// </summary>
        public List<StadiumUpgrade> GetScheduledUpgradeList(Stadium.InteriorID type)
        {
            Queue<StadiumUpgrade> upgradeQueue;

            if (InteriorUpgrades.TryGetValue(type, out upgradeQueue))
            {
                return new List<StadiumUpgrade>(upgradeQueue);
            }

            return null;

        }

        public int GetScheduledUpgradeTargetStage(Stadium.BuildingID type)
        {
            // Returns the highest UpgradeStage among the queued entries, or 0 when none are
            // queued. For example, queued stages 2, 4 and 3 give 4, whatever their queue order.
            // The list is copied on every call.
            int targetlevel = 0;
            var upgrades = GetScheduledUpgradeList(type);
            if (upgrades != null)
            {
                for (int i = 0; i < upgrades.Count; i++)
                {
                    if (targetlevel < upgrades[i].UpgradeStage)
                    {
                        targetlevel = upgrades[i].UpgradeStage;
                    }
                }
            }

            return targetlevel;
        }

        /// <summary>
        /// In this interior variant, isUpgrading and isRenovating compare the result with the
        /// part's CurrentStage.
        /// </summary>
        public int GetScheduledUpgradeTargetStage(Stadium.InteriorID type)
        {
            int targetlevel = 0; 
            var upgrades = GetScheduledUpgradeList(type);
            if (upgrades != null)
            {
                for (int i = 0; i < upgrades.Count; i++)
                {
                    if (targetlevel < upgrades[i].UpgradeStage)
                    {
                        targetlevel = upgrades[i].UpgradeStage;
                    }
                }
            }

            return targetlevel;
        }

        /// <summary>
        /// Uses the same maximum search as the other overloads, over the queue of one sector
        /// component.
        /// </summary>
        public int GetScheduledUpgradeTargetStage(Stadium.SectorID type, Stadium.SectorComponentID sectorComponent)
        {
            int targetlevel = 0;
            var upgrades = GetScheduledUpgradeList(type, sectorComponent);
            if (upgrades != null)
            {
                for (int i = 0; i < upgrades.Count; i++)
                {
                    if (targetlevel < upgrades[i].UpgradeStage)
                    {
                        targetlevel = upgrades[i].UpgradeStage;
                    }
                }
            }

            return targetlevel;
        }

        /// <summary>
        /// check if anything in a stadium part is under construction
        /// </summary>
        public bool isUpgrading(Stadium.InteriorID type)
        {
            Queue<StadiumUpgrade> upgradeQueue;
            // Counts as upgrading only while the target stage is above the current one. For
            // example, current stage 3 with a queued stage 4 returns true, while a queue whose
            // highest stage is 3 reports a renovation instead.
            if (InteriorUpgrades.TryGetValue(type, out upgradeQueue) && upgradeQueue.Count > 0)
            {
                int targetlevel = GetScheduledUpgradeTargetStage(type);
                if (TargetStadium.Interior[type].CurrentStage < targetlevel)
                {
                    return true;
                }
                else
                {
                    //everything done, upgrade time is not indended. Just in case it checks this case
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// checks if the upgrade is currently being upgraded or renovated
        /// </summary>
        public bool isRenovating(Stadium.InteriorID type)
        {
            Queue<StadiumUpgrade> upgradeQueue;
            // For a non-empty queue this is the complement of isUpgrading: work whose highest
            // stage equals the current stage is treated as a renovation. If the current stage
            // exceeds every queued stage, both methods return false.
            if (InteriorUpgrades.TryGetValue(type, out upgradeQueue) && upgradeQueue.Count > 0)
            {
                int targetlevel = GetScheduledUpgradeTargetStage(type);
                if (TargetStadium.Interior[type].CurrentStage == targetlevel)
                {
                    return true;
                }
                else
                {
                    //anything is being upgraded right now
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// update building upgrades
        /// </summary>
        private void UpdateBuildingUpgrades()
        {
            if (BuildingsUpgrades.Count > 0)
            {
                Queue<StadiumUpgrade> upgradeQueue;

                // Walks the numeric values 0 to n-1, where n is the number of BuildingID members,
                // instead of the dictionary itself, so removing finished keys inside the loop is
                // allowed. Only IDs whose numeric values lie in that range are processed.
                for (int i = 0; i < System.Enum.GetValues(typeof(Stadium.BuildingID)).Length; i++)
                {

                    if (BuildingsUpgrades.ContainsKey((Stadium.BuildingID)i))
                    {
                        bool foundIt = BuildingsUpgrades.TryGetValue((Stadium.BuildingID)i, out upgradeQueue);
                        if (foundIt)
                        {
                            //if the table has actual upgrades
                            upgradeQueue.Peek().UpgradeDuration--;

                            // Peek needs a non-empty queue, and queues emptied here are removed at
                            // once. For example, an entry with duration 2 is applied on the second
                            // day, while a scheduled duration of 0 becomes -1 and is applied on
                            // the first day.
                            if (upgradeQueue.Peek().UpgradeDuration <= 0)
                            {
                                // At most one entry per building completes per day; the next entry
                                // starts counting down on the following call.
                                TargetStadium.UpgradeBuilding((Stadium.BuildingID)i, upgradeQueue.Dequeue());
                                if (upgradeQueue.Count == 0)
                                {
                                    // Removing the key and clearing the flag together keeps
                                    // IsUpgrading true exactly while a queue exists for the
                                    // building.
                                    BuildingsUpgrades.Remove((Stadium.BuildingID)i);
                                    TargetStadium.Buildings[(Stadium.BuildingID)i].IsUpgrading = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// update Interior upgrades
        /// </summary>
        private void UpdateInteriorUpgrades()
        {
            if (InteriorUpgrades.Count > 0)
            {
                Queue<StadiumUpgrade> upgradeQueue;

                // Runs the same daily countdown as for buildings, over the numeric values of
                // InteriorID.
                for (int i = 0; i < System.Enum.GetValues(typeof(Stadium.InteriorID)).Length; i++)
                {


                    if (InteriorUpgrades.TryGetValue((Stadium.InteriorID)i, out upgradeQueue))
                    {
                        // Only the head entry loses a day; entries behind it keep their full
                        // duration until they reach the front.
                        upgradeQueue.Peek().UpgradeDuration--;

                        if (upgradeQueue.Peek().UpgradeDuration <= 0)
                        {
                            TargetStadium.UpgradeInterior((Stadium.InteriorID)i, upgradeQueue.Dequeue());
                            if (upgradeQueue.Count == 0)
                            {
                                InteriorUpgrades.Remove((Stadium.InteriorID)i);
                                TargetStadium.Interior[(Stadium.InteriorID)i].IsUpgrading = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// update Sector upgrades
        /// </summary>
        private void UpdateSectorUpgrades()
        {
            if (SectorUpgrades.Count > 0)
            {
                Queue<StadiumUpgrade> upgradeQueue;

                // Whenever at least one sector upgrade exists, every sector and component
                // combination is probed with a new tuple key, so the daily work grows with the
                // product of both enum sizes.
                for (int i = 0; i < System.Enum.GetValues(typeof(Stadium.SectorID)).Length; i++)
                {
                    for (int j = 0; j < System.Enum.GetValues(typeof(Stadium.SectorComponentID)).Length; j++)
                    {
                        System.Tuple<Stadium.SectorID, Stadium.SectorComponentID> sectorTuple = new System.Tuple<Stadium.SectorID, Stadium.SectorComponentID>((Stadium.SectorID)i, (Stadium.SectorComponentID)j);

                        if (SectorUpgrades.TryGetValue(sectorTuple, out upgradeQueue))
                        {
                            upgradeQueue.Peek().UpgradeDuration--;

                            if (upgradeQueue.Peek().UpgradeDuration <= 0)
                            {
                                TargetStadium.UpgradeSector(sectorTuple, upgradeQueue.Dequeue());
                                if (upgradeQueue.Count == 0)
                                {
                                    SectorUpgrades.Remove(sectorTuple);
                                    // Other components of the same sector may still have queues,
                                    // so the sector flag is cleared only when no remaining key
                                    // names this sector.
                                    if (!SectorUpgrades.Keys.Any(key => key.Item1 == (Stadium.SectorID)i))
                                    {
                                        TargetStadium.Sectors[(Stadium.SectorID)i].IsUpgrading = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
