/*
 * Holds Inspector-assigned prefab references for the buildings around a stadium, grouped by
 * building kind. It has no methods. Other code reads the public fields directly. Each kind has
 * numbered variants from T0 upward. The monuments are the exception: they are single prefabs with
 * no variants.
 */
using UnityEngine;

public class StadiumBuildingsPrefabReferences : MonoBehaviour
{
    /// <summary>
    /// Header attributes only add headings in the Unity Inspector and have no effect at runtime.
    /// Both headings here sit above the Bus Station fields.
    /// </summary>
    [Header("Bus Station")]
    [Header("Stadium Surroundings")]

    public GameObject BusStationT0;
    public GameObject BusStationT1;
    public GameObject BusStationT2;

    [Header("Hospital")]
    public GameObject HospitalT0;
    public GameObject HospitalT1;
    public GameObject HospitalT2;
    public GameObject HospitalT3;

    [Header("Management")]
    public GameObject ManagementT0;
    public GameObject ManagementT1;
    public GameObject ManagementT2;

    [Header("Railstation")]
    public GameObject RailstationT0;
    public GameObject RailstationT1;
    public GameObject RailstationT2;
    public GameObject RailstationT3;

    [Header("Restaurant")]
    public GameObject RestaurantT0;
    public GameObject RestaurantT1;
    public GameObject RestaurantT2;
    public GameObject RestaurantT3;

    [Header("Parking")]
    public GameObject ParkingT0;
    public GameObject ParkingT1;
    public GameObject ParkingT2;
    public GameObject ParkingT3;

    [Header("School")]
    public GameObject SchoolT0;
    public GameObject SchoolT1;
    public GameObject SchoolT2;

    [Header("Training")]
    public GameObject TrainingT0;
    public GameObject TrainingT1;
    public GameObject TrainingT2;
    public GameObject TrainingT3;

    [Header("Streets")]
    public GameObject StreetsT0;
    public GameObject StreetsT1;
    public GameObject StreetsT2;
    public GameObject StreetsT3;    

    [Header("FanShop")]
    public GameObject FanShopT0;
    public GameObject FanShopT1;
    public GameObject FanShopT2;

    [Header("Trains")]
    public GameObject TrainsT0;
    public GameObject TrainsT1;

    [Header("Monuments")]
    public GameObject NationalCup;
    public GameObject EuropeanCup;
    public GameObject ChampionsLeagueCup;
    public GameObject MasteryCup;
    public GameObject EuroSymbol;
    public GameObject MarbleStadium;
    public GameObject BankSafe;
    public GameObject StadiumEnvironmentPlate;
    public GameObject StadiumSeatingPlan;
    public GameObject SoccerShoe;
}
