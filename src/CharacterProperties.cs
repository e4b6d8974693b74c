using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CharacterProperties : MonoBehaviour
{

    // ********************************************************************************************************* CHARACTER TYPE
    /*--------------------------------------------------------------------------------------------------------------------------------
    MAGIC     : INT
    PHYSICAL  : STR
    RANGE     : DEX
    ---------------------------------------------------------------------------------------------------------------------------------*/
    public enum CharacterType { Magic, Physical, Range}
    public CharacterType characterType;
    //==================================================================================================



    // *********************************************************************************************************** CHARACTER PROPERTIES
    public int str, dex, intell, vit;
    public int baseHP, rawHP;
    public float maxEnergy;
    public float baseAtkSpeed;
    public int baseCritChance, baseCritDmg;
    public float energyPerHit, hpPerSecond, hpPerHit;




    // *********************************************************************************************************** LEVELING UP PROPERTIES
    public GameObject levelUpObj, levelUpIcons, dashSkill, knockbackSkill, daggerSkill;
    public TextMeshProUGUI skillText;
    public int strIncrease, dexIncrease, intellIncrease, vitIncease;
    private int currentLevel, maxLevel, nextEXP;
    private float baseEnergyRegen;
    private float energyRegen;
    private int hpPerLevel;
    private float atkSpeedIncrease;
    private float cooldownReduction;
    private int armor;
    private float allRes;
    private float dodgeChance;
    private int critChance;
    private int critDmg;
    private float currentCombineDmg;
    private float currentCombineAtkSpeed;

    // Damage contribution by each type
    private WeaponProperties.DmgForEachType[] dmgTypeContribution;


    // Resistance and bonus lists
    [System.Serializable]
    public class Resistence
    {
        public ItemProperties.ElementType resType;
        public float percent;
    }
    [System.Serializable]
    public class DamageBonus
    {
        public ItemProperties.ElementType dmgType;
        public float percent;
    }

    private List<Level> levelExpList;
    private List<DamageBonus> dmgBonusList;
    private List<Resistence> elementalResList;
    //===============================================================================================









    // ********************************************************************************************************* COMPONENTS
    private EquipmentControl equipment;
    private Exp expPoint;
    private Health hp;
    private Energy energy;
    //=======================================================================================================


    void Start()
    {
        // Hide the skills
        if (dashSkill != null)
        {
            knockbackSkill.SetActive(false);
            daggerSkill.SetActive(false);
        }
    }




    /// <summary>
    /// Runs before Start, so other components can read the lists and level during their own Start.
    /// </summary>
    void Awake()
    {
        // Get Components
        equipment = GetComponent<EquipmentControl>();
        hp = GetComponent<Health>();
        energy = GetComponent<Energy>();
       
        expPoint = GetComponent<Exp>();


        // Init Level and EXP
        levelExpList = LevelEXPData.Load().levelNextExpData;


        // Init Resistence List
       ElementalResList = new List<Resistence>();
        // Seven entries, one per ElementType value 0..6, so that Find by type and indexing by
        // (int)type always hit an entry.
        InitializeResistenceList(7);


        // Init Damage Bonus List
        dmgBonusList = new List<DamageBonus>();
        InitializeDamageBonusList(7);


        // Init Damage Type
        dmgTypeContribution = new WeaponProperties.DmgForEachType[7];
        // The array must already be sized before InitDmgTypeContribution writes its seven slots.
        InitDmgTypeContribution();


        // The level cap equals the number of rows in the level data. GetNextEXP indexes row
        // CurrentLevel - 1.
        MaxLevel = levelExpList.Count;
        CurrentLevel = 1;
        // This must come after CurrentLevel is set, because the row index depends on it.
        NextEXP = GetNextEXP();


        // Init Base Stats
        BaseHP = 36;
        HpPerLevel = 4;


        baseCritChance = 20;
        // Adds to any value set earlier instead of overwriting it: with 0 beforehand, the result
        // is 20% chance and 150% crit damage.
        CritChance += baseCritChance;
        baseCritDmg = 150;
        CritDmg += baseCritDmg;
        baseAtkSpeed = 0.75f;
    }




    // -------------------------------------------------------------------- EXPERIENCE POINTS
    /**
    * Get the Next Required Experience Points
    * 
    * Parameters: None
    * return int NextEXP
    */
    private int GetNextEXP()
    {
        // Without an Exp component this returns -1 as "no requirement".
        if(expPoint != null)
            return levelExpList[CurrentLevel - 1].nextLevel;

        return -1;
    }
    //==================================================================================================





    // ---------------------------------------------------------- INITIALIZE LIST
    /**
    * Initialize LIST: RESISTANCE
    * 
    * Parameters: int numberOfResType
    * return void
    */
    private void InitializeResistenceList(int numberOfResType)
    {
        for(int i = 0; i < numberOfResType; i++)
        {
            Resistence res = new Resistence();
            // The type is the loop index cast to the enum, so list order matches the enum order.
            res.resType = (ItemProperties.ElementType)(i);
            res.percent = 0;

            ElementalResList.Add(res);
        }
    }

    /**
    * Initialize LIST: DAMAGE BONUS
    * 
    * Parameters: int numberOfDmgType
    * return void
    */
    private void InitializeDamageBonusList(int numberOfDmgType)
    {
        for (int i = 0; i < numberOfDmgType; i++)
        {
            DamageBonus bonus = new DamageBonus();
            bonus.dmgType = (ItemProperties.ElementType)(i);
            bonus.percent = 0;

            dmgBonusList.Add(bonus);
        }
    }
    // ===============================================================================





    // ---------------------------------------------------------- STATISTICS
    /**
    * Increase Player Stats
    * 
    * Parameters: None
    * return void
    */
    private void increaseStats()
    {
        str += strIncrease;
        vit += vitIncease;
        dex += dexIncrease;
        intell += intellIncrease;
    }
    //=========================================================================








    // ------------------------------------------------- LEVEL UP
    /**
    * Level Up for the player
    * 
    * Parameters: None
    * return void
    */
    public void LevelUp()
    {
        // Only characters with an Exp component level up. At the cap, the stats, effects and
        // refills still apply, but the level does not rise.
        if( expPoint != null)
        {
            if (CurrentLevel < MaxLevel)
                CurrentLevel++;

            increaseStats();
            EnableLevelUpIcons();

            // The experience bar is reset before the next requirement is read from the new level's
            // row.
            expPoint.MinValue = 0;

            NextEXP = GetNextEXP();

            // Increase Max HP
            hp.MaxValue = GetMaxHP();


            // Show Text
            GetComponent<DisplayLevelUpText>().Display();


            // Instantiate Level Up Prefab
            GameObject levelup = Instantiate(levelUpObj, transform.position, Quaternion.Euler(-90, 0, 0));
            levelup.GetComponent<LevelUpPS1>().player = transform;


            // Unlock Skill
            if(dashSkill != null)
            {
                // Dash is shown from level 1 (Start hides only the other two); knock back unlocks
                // at level 2 and dagger at 3.
                if (CurrentLevel >= 1 && !dashSkill.activeInHierarchy)
                    dashSkill.SetActive(true);

                if (CurrentLevel >= 2 && !knockbackSkill.activeInHierarchy)
                    knockbackSkill.SetActive(true);

                if (CurrentLevel >= 3 && !daggerSkill.activeInHierarchy)
                    daggerSkill.SetActive(true);
                StartCoroutine(EnableLevelUpSkillText());
            }

            // Refills run last, after MaxValue was raised, so HP fills to the new maximum.
            hp.ResetCurrentValue();
            energy.ResetCurrentValue();
        }
    }

    /**
    * Enable Level Up Icon
    * 
    * Parameters: None
    * return void
    */  
    private void EnableLevelUpIcons()
    {
        for (int i=0; i < levelUpIcons.transform.childCount; i++)
            levelUpIcons.transform.GetChild(i).gameObject.SetActive(true);
    }

    /**
    * Enable SKILL TEXT when the player level up
    * 
    * Parameters: None
    * return void
    */
    private IEnumerator EnableLevelUpSkillText()
    {
        string letter = " ";

        // Each level names the skill it unlocks: dash is there from level 1, knock back comes at
        // 2 and dagger at 3, as in LevelUp and SkillAtk. Other levels show "NEW SKILL: " followed
        // by a blank.
        switch (CurrentLevel)
        {
            case 1:
                letter = "SHADOW DANCE - PRESS Q";
                break;
            case 2:
                letter = "KNOCK BACK - PRESS W";
                break;
            case 3:
                letter = "SPECTRAL DAGGER - PRESS E";
                break;
        }


        // Show The Next Skill
        skillText.SetText("NEW SKILL: " + letter);
        skillText.gameObject.SetActive(true);


        // Hide The Container
        yield return new WaitForSeconds(10f);
        skillText.gameObject.SetActive(false);
    }
    //======================================================================










    // ------------------------------------------------- Equipment Combine Stats
     /**
     * Calculate the total damage of character
     * 
     * Parameters: None
     * return float Damage
     */
    public float GetCurrentCombineDmg()
    {
        // DETERMINE THE DAMAGE AMOUNT WHEN YOU EQUIP AN EQUIPMENT

        float damage = 0;

        // Reset
        InitDmgTypeContribution();


        List<WeaponProperties.DmgForEachType> d = equipment.GetCombineDamageList();
        d.ForEach(dmg =>
        {
            Resistence res = ElementalResList.Find(r => r.resType == dmg.type);
            DamageBonus b = dmgBonusList.Find(bonus => bonus.dmgType == dmg.type);

            // Applies the bonus for that element: 100 damage with a 20% bonus gives 120.
            damage += dmg.damage + (dmg.damage * b.percent) / 100f;
            dmgTypeContribution[(int)dmg.type].damage += (dmg.damage + (dmg.damage * b.percent) / 100f);
        });





        // DETERMINE THE DAMAGE AMOUNT FROM STATS
        damage = damage + (damage * GetDmgPercent()) / 100f;
        // Per-type contributions get the same stat scaling, so together they still sum to the
        // total.
        for(int i = 0; i < dmgTypeContribution.Length; i++)
            dmgTypeContribution[i].damage += (dmgTypeContribution[i].damage * GetDmgPercent()) / 100f;


        return damage;
    }


    /**
    * Calculate the Attack Speed of character
    * 
    * Parameters: None
    * return float AtkSpeed
    */
    public float GetCurrentCombineAtkSpeed()
    {
        // BASE ATK SPEED + ATK SPEED INCREASE

        return baseAtkSpeed + (baseAtkSpeed * AtkSpeedIncrease);
    }

    /**
    * Get the armor of Player
    * 
    * Parameters: None
    * return int Armor possesed by player
    */
    public int GetArmor()
    {
        // Armor 1% per Point: 50 Armor = 50% Damage Reduction
        return (Armor + str);
    }

    /**
    * Get Damage Reduction (%) From Armor
    * 
    * Parameters: None
    * return float Dmg Reduction (%)
    */
    public float GetDmgReductionFromArmor(int monsterLevel)
    {
        // Diminishing returns: 50 armor against a level 1 monster gives 50/(50+50) = 50%. The
        // percentage drops as monster level rises.
        return (GetArmor() / (float)(GetArmor() + 50 * monsterLevel)) * 100;
    }


    /**
    * Get the Dodge Chance of Player
    * 
    * Parameters: None
    * return float Dodge Chance
    */
    public float GetDodgeChance()
    {
        // 1 DEX               | 0.1%  DODGE 
        // 100 DEX             | 10%   DODGE
        // 500 DEX             | 20%   DODGE
        // 1000 DEX            | 30%   DODGE
        // 8000 DEX            | 100%  DODGE

        if (dex >= 1 && dex <= 100)
            return 0.1f * dex;

        else if (dex >= 101 && dex <= 500)
            return ((dex - 100) * 0.025f) + 10;

        else if (dex >= 501 && dex <= 1000)
            return ((dex - 500) * 0.02f) + 20;

        else if (dex >= 1001 && dex <= 8000)
            return ((dex - 1000) * 0.01f) + 30;

        return 0f;
    }

    /**
    * Get the resistance of Player
    * 
    * Parameters: None
    * return float Resistance
    */
    public float GetAllResistance()
    {
        // Resistence 0.1% per Point
        return AllRes + (0.1f * intell);
    }

    /**
    * Get Damage Reduction (%) From RESISTANCE
    * 
    * Parameters: None
    * return float Dmg Reduction (%)
    */
    public float GetDmgReductionFromResistance(int monsterLevel, float res)
    {
        // Same curve as armor with a factor of 5: res 5 against a level 1 monster gives 50%.
        return (res / (res + (monsterLevel * 5))) * 100;
    }

    /**
    * Calculate the Total Damage Will Taken
    * 
    * Parameters: None
    * return float Damage
    */
    public float CalculateDmgWillTake(Transform source, Transform dealer, Vector3 dealerForward, List<WeaponProperties.DmgForEachType> dmgList)
    {
        // The attacker's stats give the base damage, CritChance and CritDmg.
        if (source != null)
        {
            CharacterProperties sourceStat = source.GetComponent<CharacterProperties>();
            EquipmentControl equip = source.GetComponent<EquipmentControl>();


            // Step 1: Dmg From Player Before
            float damage = sourceStat.GetCurrentCombineDmg();


            // Step 2: Crit Check
            if (Random.Range(1, 100) <= sourceStat.CritChance) // (%)
            {
                // Crit Dmg (%)
                damage = damage * (sourceStat.CritDmg / 100f);

                // Replace Dmg from Source
                for(int i = 0; i < dmgTypeContribution.Length; i++)
                    sourceStat.dmgTypeContribution[i].damage *= sourceStat.CritDmg / 100f;

                // The flag lives on Health so the damage display can show crit hits.
                hp.IsCrit = true;
            }
            else
                hp.IsCrit = false;



            // Step 4: Elemental Damage Reduction (Sum of elemental damage types deducted by sum of elementals dmg reduction)
            if (dmgList != null) // There is Elemental Damage
            {
                // Each entry takes dmg.damage percent of the running total, adds the element
                // bonus, then removes the reduction. The next entry chains from that result: 200
                // at 50% with no bonus and 20% reduction gives 80.
                dmgList.ForEach(dmg =>
                {
                    float _damage = damage;
                    damage = 0;

                    DamageBonus b = dmgBonusList.Find(bonus => bonus.dmgType == dmg.type);         // Elemental bonus card effect

                    damage += (dmg.damage * _damage / 100) * (1f + b.percent / 100f);               // Adding the new damage
                    // The attacker's level acts as the monster level in the reduction curves.
                    damage -= damage * (GetDmgReductionPercent(sourceStat.CurrentLevel, dmg.type)) / 100f;               // Reducing by max of those 3 types
                }); ;
            }
            else
            {
                // NORMAL DAMAGE
                for (int i = 0; i < sourceStat.dmgTypeContribution.Length; i++)
                {
                    // Each element's share is reduced by its own best reduction, subtracted from
                    // the total.
                    damage -= sourceStat.dmgTypeContribution[i].damage * (GetDmgReductionPercent(sourceStat.CurrentLevel, sourceStat.dmgTypeContribution[i].type)) / 100f;
                }
            }

            return damage;
        }

        return 0f;
    }

    /**
    * Calculate the Total Damage Will Taken
    * 
    * Parameters: None
    * return float Damage
    */
    public float CalculateDmgWillTake(Transform source, Transform dealer, Vector3 dealerForward, List<WeaponProperties.DmgForEachType> dmgList, bool ignoreArmor)
    {
        if (source != null)
        {
            CharacterProperties sourceStat = source.GetComponent<CharacterProperties>();
            EquipmentControl equip = source.GetComponent<EquipmentControl>();


            // Step 1: Dmg From Player Before
            float damage = sourceStat.GetCurrentCombineDmg();


            // Step 2: Crit Check
            if (Random.Range(1f, 100f) <= sourceStat.CritChance) // (%)
            {
                // Crit Dmg (%)
                damage = damage * (sourceStat.CritDmg / 100f);

                // Replace Dmg from Source
                for (int i = 0; i < dmgTypeContribution.Length; i++)
                    sourceStat.dmgTypeContribution[i].damage *= sourceStat.CritDmg / 100f;

                hp.IsCrit = true;
            }
            else
                hp.IsCrit = false;



            // Step 4: Elemental Damage Reduction (Sum of elemental damage types deducted by sum of elementals dmg reduction)
            if (dmgList != null) // There is Elemental Damage
            {
                dmgList.ForEach(dmg =>
                {
                    float _damage = damage;
                    damage = 0;

                    DamageBonus b = dmgBonusList.Find(bonus => bonus.dmgType == dmg.type);         // Elemental bonus card effect

                    damage += (dmg.damage * _damage / 100) * (1f + b.percent / 100f);               // Adding the new damage
                    damage -= damage * (GetDmgReductionPercent(sourceStat.CurrentLevel, dmg.type, ignoreArmor)) / 100f;               // Reducing by max of those types
                }); ;
            }
            else
            {
                // NORMAL DAMAGE
                for (int i = 0; i < sourceStat.dmgTypeContribution.Length; i++)
                {
                    damage -= sourceStat.dmgTypeContribution[i].damage * (GetDmgReductionPercent(sourceStat.CurrentLevel, sourceStat.dmgTypeContribution[i].type, ignoreArmor)) / 100f;
                }
            }

            return damage;
        }

        return 0f;
    }

    /**
    * Calculate the Total HP the character possess
    * 
    * Parameters: None
    * return int The Total Health Point
    */
    public int GetMaxHP()
    {
        // From level 35 on, the formula changes and vit is multiplied by (level - 25) * level *
        // HpPerLevel, so max HP jumps at 35.
        if (CurrentLevel < 35)
            return (rawHP + vit * 10 + (CurrentLevel * HpPerLevel)) + BaseHP;
        else
            return (rawHP + vit * (CurrentLevel - 25) * CurrentLevel * HpPerLevel) + BaseHP;

    }

    /**
    * Calculate the bonus HP based on VIT stats
    * 
    * Parameters: None
    * return int The Total Bonus Health Point
    */
    public int GetBonusHP()
    {
        // Mirrors GetMaxHP's level-35 split, but without rawHP, BaseHP or HpPerLevel.
        if (CurrentLevel < 35)
            return vit * 10 + CurrentLevel;
        else
            return vit * (CurrentLevel - 25) * CurrentLevel;
    }

    /**
    * Get the Biggest Damage Percentage (USE STATS)
    * 
    * Parameters: None
    * return int
    */
    public int GetDmgPercent()
    {
        switch (characterType)
        {
            case CharacterType.Magic:
                return intell;

            case CharacterType.Physical:
                return str;

            case CharacterType.Range:
                return dex;

            default:
                return 0;
        }
    }

    /**
    * Get Dmg Reduction Percentage (TAKE THE BIGGEST % FROM 3 TYPES)
    * 
    * Parameters: None
    * return float
    */
    public float GetDmgReductionPercent(int monsterLevel, ItemProperties.ElementType dmgType)
    {
        // Only the largest of the three reductions applies; they never stack.
        float[] listPercentages = new float[3];

        // Lists
        float elemRes = ElementalResList.Find(res => res.resType == dmgType).percent;

        // Step 1:
        // Mathf.Max(%_from_element, %_from_armor, %_from_resistance)
        listPercentages[0] = GetDmgReductionFromResistance(monsterLevel, elemRes);
        listPercentages[1] = GetDmgReductionFromArmor(monsterLevel);
        listPercentages[2] = GetDmgReductionFromResistance(monsterLevel, GetAllResistance());

        return Mathf.Max(listPercentages);
    }


    public float GetDmgReductionPercent(int monsterLevel, ItemProperties.ElementType dmgType, bool ignoreArmor)
    {
        float[] listPercentages;

        // When ignoreArmor is true, only the elemental and all-resistance values compete for the
        // maximum.
        if (ignoreArmor == false)
        {
            listPercentages = new float[3];

            // Lists
            float elemRes = ElementalResList.Find(res => res.resType == dmgType).percent;

            // Step 1:
            // Mathf.Max(%_from_element, %_from_armor, %_from_resistance)
            listPercentages[0] = GetDmgReductionFromResistance(monsterLevel, elemRes);
            listPercentages[1] = GetDmgReductionFromArmor(monsterLevel);
            listPercentages[2] = GetDmgReductionFromResistance(monsterLevel, GetAllResistance());

            return Mathf.Max(listPercentages);
        }
        else
        {
            listPercentages = new float[2];

            // Lists
            float elemRes = ElementalResList.Find(res => res.resType == dmgType).percent;

            // Step 1:
            // Mathf.Max(%_from_element, %_from_resistance)
            listPercentages[0] = GetDmgReductionFromResistance(monsterLevel, elemRes);
            listPercentages[1] = GetDmgReductionFromResistance(monsterLevel, GetAllResistance());

            return Mathf.Max(listPercentages);
        }
    }





    /**
    * Initialize Dmg type Contribution for damage calculation
    * 
    * Parameters: void
    * return void
    */
    private void InitDmgTypeContribution()
    {
        // Relies on the array having been allocated in Awake.
        for(int i=0; i< dmgTypeContribution.Length; i++)
        {
            dmgTypeContribution[i].type = (ItemProperties.ElementType) i;
            dmgTypeContribution[i].damage = 0f;
        }
    }


    //==================================================================================






    // ******************************************************************** I/O
    public int CurrentLevel { get => currentLevel; set => currentLevel = value; }
    public int MaxLevel { get => maxLevel; set => maxLevel = value; }
    public int NextEXP { get => nextEXP; set => nextEXP = value; }
    public float MaxEnergy { get => maxEnergy; set => maxEnergy = value; }
    public float BaseEnergyRegen { get => baseEnergyRegen; set => baseEnergyRegen = value; }
    public float EnergyRegen { get => energyRegen; set => energyRegen = value; }
    public int BaseHP { get => baseHP; set => baseHP = value; }
    public int HpPerLevel { get => hpPerLevel; set => hpPerLevel = value; }
    public float AtkSpeedIncrease { get => atkSpeedIncrease; set => atkSpeedIncrease = value; }
    public float CooldownReduction { get => cooldownReduction; set => cooldownReduction = value; }

    public int Armor { get => armor; set => armor = value; }
    public float AllRes { get => allRes; set => allRes = value; }
    public float DodgeChance { get => dodgeChance; set => dodgeChance = value; }
    public int CritChance { get => critChance; set => critChance = value; }
    public int CritDmg { get => critDmg; set => critDmg = value; }
    public float CurrentCombineDmg { get => currentCombineDmg; set => currentCombineDmg = value; }
    public float CurrentCombineAtkSpeed { get => currentCombineAtkSpeed; set => currentCombineAtkSpeed = value; }
    public List<Resistence> ElementalResList { get => elementalResList; set => elementalResList = value; }
    //=========================================================================

}
