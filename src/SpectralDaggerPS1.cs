/*
 * Drives one spectral dagger cast in two phases. Start clones each template dagger and gives each
 * clone a hidden tail and the skill's data, and FixedUpdate waits until every clone reports it
 * reached its float point. It then gives them all a target and distance, sets them to phase 1,
 * restarts their timers and shows the tails. After that it keeps marking the skill done so it can
 * be cast again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpectralDaggerPS1 : MonoBehaviour
{
    public List<SpectralDaggerPS2> spectralModelDaggers;
    private List<SpectralDaggerPS2> spectralDaggers;
    public float flyDistance;
    public Skill_SpectralDagger skill;
    public GameObject tailModel;
    int phrase;
    Transform followTransform;
    Vector3 dest;
    // Start is called before the first frame update
    void Start()
    {
        phrase = 0;

        spectralDaggers = new List<SpectralDaggerPS2>();
        // Templates are copied rather than moved; each tail follows the clone's first child, which
        // must exist.
        spectralModelDaggers.ForEach(item =>
        {
            GameObject temp = Instantiate(item.gameObject, item.transform.position, item.transform.rotation);
            temp.SetActive(true);
            SpectralDaggerPS2 dagger = temp.GetComponent<SpectralDaggerPS2>();
            spectralDaggers.Add(dagger);
            GameObject tail = Instantiate(tailModel, temp.transform.GetChild(0).position, Quaternion.identity);
            tail.SetActive(false);
            tail.GetComponent<SpectralDaggerPS3>().followTarget = temp.transform.GetChild(0);
            dagger.tail = tail;
            dagger.info = skill.skillInfo as SpectralDaggerInfo;
            dagger.caster = skill.Caster;
        });
    }

    void FixedUpdate()
    {
        switch (phrase)
        {
            case 0:
                {
                    if (CheckDaggerLocation())
                    {
                        // The phase is raised first, so each dagger receives 1.
                        phrase++;
                        spectralDaggers.ForEach(item =>
                        {
                            item.isAtDest = false;
                            item.FlyDistance = flyDistance;
                            item.Phrase = phrase;
                            // The target comes from this object's position and facing at launch
                            // time.
                            item.dest = transform.position + transform.forward * flyDistance;
                            item.ResetTimer();
                            item.tail.SetActive(true);
                        });
                    }
                    break;
                }
            case 1:
                {
                    // Runs on every physics step after launch.
                    skill.IsDone = true;
                    break;
                }
        }
    }

    bool CheckDaggerLocation()
    {
        // True when no clone still reports false, which includes an empty list, so launch is then
        // immediate.
        return !spectralDaggers.Exists(item => item.isAtDest == false);
    }

    public Transform FollowTransform { get => followTransform; set => followTransform = value; }
    public Vector3 Dest { get => dest; set => dest = value; }
}
