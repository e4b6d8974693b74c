/*
 * Drives camera shake through the Perlin noise of two Cinemachine cameras: enabling the component
 * applies the configured gains, and disabling it silences the noise.
 */
using UnityEngine;
using Cinemachine;

public class CameraShake : MonoBehaviour
{
    public CinemachineVirtualCamera vCamL;
    public CinemachineVirtualCamera vCamR;
    public float amplitudeGain;
    public float frequencyGain;

    private CinemachineBasicMultiChannelPerlin vCamNoiseL;
    private CinemachineBasicMultiChannelPerlin vCamNoiseR;

    /// <summary>
    /// Awake precedes OnEnable, so the noise components exist before gains are written.
    /// </summary>
    void Awake()
    {
        vCamNoiseL = vCamL.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        vCamNoiseR = vCamR.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
    }

    void OnEnable()
    {
        vCamNoiseL.m_AmplitudeGain = amplitudeGain;
        vCamNoiseL.m_FrequencyGain = frequencyGain;
        vCamNoiseR.m_AmplitudeGain = amplitudeGain;
        vCamNoiseR.m_FrequencyGain = frequencyGain;
    }

    void OnDisable()
    {
        // Zero amplitude alone stops the shake; frequency keeps its value.
        vCamNoiseL.m_AmplitudeGain = 0f;
        vCamNoiseR.m_AmplitudeGain = 0f;
    }

}
