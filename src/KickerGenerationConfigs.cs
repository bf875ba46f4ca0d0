/*
 * Inspector holder for the kicker generation config and the fill settings used for transfers. Both
 * getters pass their field through Verify, labelled with its name, before returning it.
 */
using UnityEngine;

public class KickerGenerationConfigs : MonoBehaviour
{
    [Header("Config File for Generating Kickers")]
    [SerializeField]
    private KickerGenerationConfig config;

    [SerializeField]
    private FillKickerSettings transferFillKickerSettings;

    public KickerGenerationConfig Config
    {
        get { return config.Verify("config"); }
    }
    public FillKickerSettings TransferFillKickerSettings
    {
        get { return transferFillKickerSettings.Verify("transferFillKickerSettings"); }

    }
}
