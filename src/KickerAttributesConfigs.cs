/*
 * Inspector holder that pairs the kicker attribute config with the morale config and exposes both
 * read-only, returned as assigned without Verify.
 */
using UnityEngine;

public class KickerAttributesConfigs :MonoBehaviour
{
    [Header("Config File for Kicker Attributes")]
    [SerializeField]
    private KickerAttributesConfig config;
    [SerializeField]
    private KickerMoraleConfig moraleConfig;

    public KickerAttributesConfig Config { get { return config; } }
    public KickerMoraleConfig MoraleConfig { get { return moraleConfig; } }
}
