using UnityEngine;

public class SaveMusicVolume : MonoBehaviour
{
    private AudioSource music;

    void Start ()
    {
        // Needs an AudioSource on this object; MusicVolume is read once, at Start.
        music = GetComponent<AudioSource>();

        //если есть сохранение, загрузить его
        //если сохранений нет, то получить прежнюю громкость
        music.volume = PlayerPrefs.GetFloat("MusicVolume", music.volume);
    }
}
