/*
 * Runs the collect-five-letters bonus. Each letter pickup advances a counter stored in
 * PlayerPrefs, and the fifth one pays out cash worth twice the cash upgrade's current cost and
 * starts a cooldown. The time of the last payout is written as text to a file under the persistent
 * data path and loaded in Awake, so it is ready before Start begins polling updateDisplay twice a
 * second. While the cooldown runs, the inactive panel shows the time left; afterwards the active
 * panel shows the letters gathered so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class BonusManager : MonoBehaviour
{
    public static BonusManager Instance;

    public DateTime LastRewardCollectionTime;

    public GameObject ActiveBonusGO;
    public GameObject InactiveBonusGO;

    public List<GameObject> BONUS_LettersGO = new List<GameObject>();

    public Text BonusDisplayer;
    public Text CooldownDisplayer;

    public Upgrade CashBonusUpgrade;

    public int CooldownSeconds;

    int m_CurrentBonusState;

    public int CurrentBonusState { get { return m_CurrentBonusState; } }

    /// <summary>
    /// Elapsed seconds are capped at int.MaxValue before the cast, because a stamp of
    /// DateTime.MinValue, used when no save exists, yields far more seconds than an int holds.
    /// </summary>
    public int SecondsSinceLastReward { get { return (int)Math.Min((System.DateTime.Now - LastRewardCollectionTime).TotalSeconds, int.MaxValue); } }

    const string saveFilename = "bm.sec";

    void Awake()
    {
        Instance = this;
        LoadInfo();
    }

    // Use this for initialization
    void Start()
    {
        // Letters already collected survive restarts through this key.
        m_CurrentBonusState = PlayerPrefs.GetInt("BM_CurrentBonus", 0);
        InvokeRepeating("updateDisplay", 0, .5f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void updateDisplay()
    {
        if (SecondsSinceLastReward < CooldownSeconds)
        {
            // Not ready
            ActiveBonusGO.SetActive(false);
            InactiveBonusGO.SetActive(true);

            // Update Cooldown Displayer
            int secondsLeft = CooldownSeconds - SecondsSinceLastReward;

            // Splits the remaining time into clock fields: 3725 seconds gives 1 hour, (3725 -
            // 3600) / 60 = 2 minutes and 3725 % 60 = 5 seconds, shown as 01:02:05.
            int totalHours = secondsLeft / 60 / 60;
            int totalMinutes = (secondsLeft - (totalHours * 60 * 60)) / 60;
            int totalSeconds = secondsLeft % 60;

            string displayoutput = totalHours.ToString("00") + ":" + totalMinutes.ToString("00") + ":" + totalSeconds.ToString("00");

            CooldownDisplayer.text = displayoutput;
        }
        else
        {
            ActiveBonusGO.SetActive(true);
            InactiveBonusGO.SetActive(false);

            // Expects at least five entries in BONUS_LettersGO; letters whose index is below the
            // collected count are shown.
            for (int i = 0; i < 5; i++)
            {
                if (i < m_CurrentBonusState)
                {
                    BONUS_LettersGO[i].SetActive(true);
                }
                else
                {
                    BONUS_LettersGO[i].SetActive(false);
                }
            }
        }
    }

    [ContextMenu("Collect Letter")]
    public void CollectBonusLetter()
    {
        // The counter doubles as the index of the next letter, which pops in from zero scale.
        GameObject G = BONUS_LettersGO[m_CurrentBonusState];
        G.transform.localScale = Vector3.zero;
        G.SetActive(true);
        LeanTween.scale(G, Vector3.one, .5f).setEase(LeanTweenType.easeOutBack);
        SoundManager.Instance.Play(SoundManager.Instance.BonusLetterCollect);

        m_CurrentBonusState++;
        PlayerPrefs.SetInt("BM_CurrentBonus", m_CurrentBonusState);

        // On the fifth letter the cooldown stamp is saved at once and the payout follows half a
        // second later.
        if (m_CurrentBonusState == 5)
        {
            Invoke("GiveBonus", .5f);
            LastRewardCollectionTime = System.DateTime.Now;
            SaveInfo();
        }
    }

    public void GiveBonus()
    {
        Player.Instance.Freeze(1f);

        int amount = CashBonusUpgrade.CurrentUpgradeCost * 2;
        m_CurrentBonusState = 0;
        PlayerPrefs.SetInt("BM_CurrentBonus", 0);
        LastRewardCollectionTime = System.DateTime.Now;
        UpgradeManager.Instance.AddCash(amount);

        SoundManager.Instance.Play(SoundManager.Instance.CollectOfflineCash);
        FeedbackManager.Instance.Show3DFireTextFeedback("+" + amount + "$", Player.Instance.transform.position + Player.Instance.transform.up * 2, Color.white);

        // Pops the panel to 1.25 scale, shrinks it to zero, then restores scale one so it looks
        // normal the next time it is activated.
        LeanTween.scale(ActiveBonusGO, Vector3.one * 1.25f, .5f).setEase(LeanTweenType.easeOutExpo).setOnComplete((x) =>
        {
            LeanTween.scale(ActiveBonusGO, Vector3.zero, .25f).setEase(LeanTweenType.easeInBack).setOnComplete(() => ActiveBonusGO.transform.localScale = Vector3.one);
        });
    }

    public string GetSaveFilePath()
    {
        return Path.Combine(Application.persistentDataPath, saveFilename);
    }

    public void SaveInfo()
    {
        FileStream stream = File.Create(GetSaveFilePath());
        StreamWriter writer = new StreamWriter(stream);
        bool fileSaved = true;
        string message = string.Empty;

        try
        {
            // ToBinary packs the ticks and the DateTime kind into one long, written as decimal
            // text; LoadInfo reverses this with long.Parse and FromBinary.
            writer.Write(LastRewardCollectionTime.ToBinary());
            writer.Flush();
            message = "Saved file to : " + GetSaveFilePath();
        }
        catch (Exception exception)
        {
            fileSaved = false;
            message = "Unable to serialize Daily Reward: " + exception;
            Debug.Log(message);
        }

        stream.Close();
    }

    public void LoadInfo()
    {
        bool loaded = true;
        string message = string.Empty;

        if (File.Exists(GetSaveFilePath()))
        {
            FileStream stream = File.Open(GetSaveFilePath(), FileMode.Open);
            StreamReader reader = new StreamReader(stream);

            try
            {
                LastRewardCollectionTime = DateTime.FromBinary(long.Parse(reader.ReadToEnd()));
                message = "Loaded file from : " + GetSaveFilePath();
            }
            catch (Exception exception)
            {
                loaded = false;
                message = "Unable to deserialize Daily infos: " + exception;
                Debug.Log(message);
            }

            stream.Close();
        }
        else
        {
            loaded = false;
            message = "No file to load at path : " + GetSaveFilePath();
            Debug.LogWarning(message);
            // Without a save, the bonus counts as ready at once, and a file holding this stamp is
            // written.
            LastRewardCollectionTime = DateTime.MinValue;
            SaveInfo();
        }
    }
}
