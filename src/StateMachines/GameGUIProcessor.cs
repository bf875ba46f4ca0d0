/*
 * Owner of the main game GUI state machine. It holds the game menu prefab, the live GameGUI and
 * one processor for each sub-menu, and links those processors in as child state machines.
 * AddMachines passes each of its eleven processors to SMUtils.CreateAndAddStateMachine together
 * with the SMID of its view, giving the dictionary one entry per sub-menu. The processors are
 * serialized fields set on the GameObject rather than created here.
 */
namespace StateMachines
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class GameGUIProcessor : MonoBehaviour, IStateMachineOwner<GameGUIProcessor>
    {
        public StateMachine<GameGUIProcessor> stateMachine { get; set; }
        public State<GameGUIProcessor> defaultState { get => null; private set => defaultState = value; }
        public GameGUIProcessor Value => this;

        /// <summary>
        /// GameMenuPrefab, this is the main Prefab containing most of the other GUIs (TransferView, Clubview,...).
        /// </summary>
        public GameObject GameMenuPrefab;

        public GameGUI GUIRef;

        /// <summary>
        /// Each processor below is handed to AddMachines under its own SMID; OptionsGUIProcessor
        /// has an AddMachines of its own that adds the game menu settings machine beneath it.
        /// </summary>
        public TeamGUIProcessor TeamProc;
        public ClubGUIProcessor ClubProc;
        public TransferGUIProcessor TransferProc;
        public HomeGUIProcessor HomeProc;
        public StadiumGUIProcessor StadiumProc;
        public FinancesGUIProcessor FinanceProc;
        public CareerGUIProcessor CareerProc;
        public NationalTeamGUIProcessor NationalTeamProc;
        public StatisticsGUIProcessor StatsProc;
        public OptionsGUIProcessor OptionsProc;
        public TrainingCampGUIProcessor TrainingCampProc;
        /// <summary>
        /// BG-GameObject of the submenu Finances.
        /// </summary>
        public GameObject FinancesBG;

        #region Awake, Value, Type        
        void Awake() { }

        public System.Type Type() => typeof(GameGUIProcessor);
        #endregion

        /// <summary>
        /// Prepares all the SubStateMachines for this state machine.
        /// </summary>
        public void AddMachines(Dictionary<SMID, IStateMachine> machines)
        {
            // Eleven calls, each pairing one processor with the SMID of its view, e.g. HomeProc
            // with SMID.HomeView and FinanceProc with SMID.FinancesView.
            SMUtils.CreateAndAddStateMachine(machines, this.TeamProc, SMID.TeamView);
            SMUtils.CreateAndAddStateMachine(machines, this.ClubProc, SMID.ClubView);
            SMUtils.CreateAndAddStateMachine(machines, this.TransferProc, SMID.TransferView);
            SMUtils.CreateAndAddStateMachine(machines, this.HomeProc, SMID.HomeView);
            SMUtils.CreateAndAddStateMachine(machines, this.StadiumProc, SMID.StadiumView);
            SMUtils.CreateAndAddStateMachine(machines, this.FinanceProc, SMID.FinancesView);
            SMUtils.CreateAndAddStateMachine(machines, this.CareerProc, SMID.CareerView);
            SMUtils.CreateAndAddStateMachine(machines, this.NationalTeamProc, SMID.NationalTeamView);
            SMUtils.CreateAndAddStateMachine(machines, this.StatsProc, SMID.StatisticsView);
            SMUtils.CreateAndAddStateMachine(machines, this.OptionsProc, SMID.OptionView);
            SMUtils.CreateAndAddStateMachine(machines, this.TrainingCampProc, SMID.TrainingCampView);
        }
        

    }
}
