/*
 * Builds a level from randomly chosen platform-set prefabs stacked along z, with more sets at
 * higher saved level indices, and keeps pooled water panels laid out along the same axis. The
 * level index is stored in PlayerPrefs; Start reads it to pick the set count and to apply a water
 * texture and fog and background colour. Each UpdateProgress call advances a counter toward the
 * platform total summed during generation. Reaching that total calls LevelFinish, which ends the
 * game and, on success, logs the level, picks the next environment and saves the incremented
 * index.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelEnvironment   {
    public Texture2D waterTexture;
    public Color environmentColor;
}

public class LevelController : MonoBehaviour
{
    public const string LEVEL_KEY = "LEVEL_KEY";

    public LevelView levelView;
    public Environments[] environments;
    public LevelEnvironment[] levelEnvironments;
    public bool isSuccess;
    public int platformIndex;
    public int totalLevelProgression;
    public int currentLevelProgression;
    public Vector3 lastZPosition;
    public Vector3 lastZWaterPosition;
    public int currentWaterCount;
    public int maxWaterPanelCount;
    public ObjectPool waterPool;
    public Material waterMaterial;
    public static int environmentIndex;
    public GameObject levelFinishParticle;
    public GameObject finishLevel;

    // Start is called before the first frame update
    void Start()
    {
        // Saved index maps to set count: 0–1 gives 1, 2–4 gives 2, 5–14 gives 3, 15–34 gives 4, 35
        // and up gives 5; e.g. index 7 generates three sets.
        int index = GetCurrentLevelIndex();
        if(index< 2)    {
            GenerateLevel(1);
        }
        else if(index >= 2 && index < 5)    {
            GenerateLevel(2);
        }
        else if(index >= 5 && index < 15)   {
            GenerateLevel(3);
        }
        else if(index >= 15 && index < 35) {
            GenerateLevel(4);
        }
        else if(index >= 35)    {
            GenerateLevel(5);
        }

        GenerateEnvironment();
    }

    private void GenerateEnvironment()    {
        // Level 0 keeps the scene's own material and colours; later levels use environmentIndex, a
        // static that keeps its value across scene loads in the same session.
        if(GetCurrentLevelIndex() != 0)    {
            LevelEnvironment environment = levelEnvironments[environmentIndex];
            waterMaterial.mainTexture = environment.waterTexture;
            RenderSettings.fogColor = environment.environmentColor;
            Camera.main.backgroundColor = environment.environmentColor;
        }
    }

    private void GenerateRandomEnvironmentIndex()   {
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        // Int Random.Range excludes its maximum, so the result is always a valid index into
        // levelEnvironments.
        environmentIndex = UnityEngine.Random.Range(0, levelEnvironments.Length);
    }


    public Environments GetCurrentEnvironment()    {
        // Only the first Environments entry is ever used.
        return environments[0];
    }

    public int GetCurrentLevelIndex()   {
        // GetInt returns 0 for a key that was never saved, so a first run starts at level 0.
        return PlayerPrefs.GetInt(LEVEL_KEY);
    }

    public void LevelFinish(bool success)  {
        isSuccess = success;
        // Game over runs for both outcomes, before the success-only steps.
        GameManager.Instance.DoGameOver();
        if(IsLevelSuccess())    {
            AnalyticsService.LogAchievedLevelEvent("level " + GetCurrentLevelIndex());
            GenerateRandomEnvironmentIndex();
            UnlockNewLevel();
        }
    }
    public bool IsLevelSuccess()    {
        return isSuccess;
    }
    public void UnlockNewLevel()   {
        int currentLevelIndex = GetCurrentLevelIndex();
        PlayerPrefs.SetInt(LEVEL_KEY, currentLevelIndex + 1);
    }

    public void GenerateLevel(int noOfLevels)   {
        // Seeded once: reseeded per set within the same millisecond, every set would be the same.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        for(int i = 0 ; i < noOfLevels ; i++)   {
            GameObject levelSet = Instantiate(GetPlatformSet());
            PlatformSetView platformSetView = levelSet.GetComponent<PlatformSetView>();
            
            levelSet.transform.position = lastZPosition;
            // The running offset advances by each set's size so the next set starts where this one
            // ends; e.g. sizes 40 and 50 from z 0 place sets at 0 and 40 and leave the offset at
            // 90.
            lastZPosition += new Vector3(0, 0, platformSetView.size);
            // This total counts platforms, not sets, and is the target UpdateProgress compares
            // currentLevelProgression against.
            totalLevelProgression += platformSetView.platformViews.Length;

            // Only the last set shows its finish line, which is kept so the finish particle can be
            // placed on it.
            if(i == noOfLevels - 1)  {
                finishLevel = platformSetView.finishLine;
                platformSetView.finishLine.SetActive(true);
            }
            else    {
                platformSetView.finishLine.SetActive(false);
            }

            levelSet.SetActive(true);
        }
    }

    private GameObject GetPlatformSet()  {
        int index = GetCurrentLevelIndex();
        // Every branch starts at 1 and int Range excludes its maximum, so platforms[0] is never
        // chosen; indices 0–1 pick elements 1–3, 2–4 pick 1–6, 5–14 pick 1–9, 15 and up pick any
        // element after the first.
        if(index<2)
        {
            return GetCurrentEnvironment().platforms[UnityEngine.Random.Range(1, 4)];    
        }
        else if (index >= 2 && index < 5)
        {   
            return GetCurrentEnvironment().platforms[UnityEngine.Random.Range(1, 7)];    
        }
        else if (index >= 5 && index < 15)
        {
            return GetCurrentEnvironment().platforms[UnityEngine.Random.Range(1, 10)];    
        }
        else if (index >= 15)
        {
            return GetCurrentEnvironment().platforms[UnityEngine.Random.Range(1, GetCurrentEnvironment().platforms.Length)];        
        }
        return GetCurrentEnvironment().platforms[UnityEngine.Random.Range(1, GetCurrentEnvironment().platforms.Length)];        

    }

    // Update is called once per frame
    void Update()
    {
        // Pressing G appends two more sets past the current end, raising the platform total and
        // pointing finishLevel at the newest set.
        if(Input.GetKeyDown(KeyCode.G))    {
            GenerateLevel(2);
        }

        // One water panel is added per frame until the count reaches maxWaterPanelCount, each 60
        // units further along z; with a max of 3 from z 0 they land at 0, 60 and 120.
        if(currentWaterCount < maxWaterPanelCount)  {
            GameObject waterPanel = waterPool.Pool(waterPool.firstPrefab);
            waterPanel.transform.position = lastZWaterPosition;
            lastZWaterPosition += new Vector3(0, 0, 60f);
            waterPanel.SetActive(true);

            currentWaterCount++;
        }

    }

    public void UpdateProgress(GameObject platform)    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.point);
        ScoreManager.Instance.IncreaseScore(1);
        currentLevelProgression++;
        Controller.self.playerController.playerView.isFlipped = false;
        // Equality triggers the finish sequence once, when the counter hits the total; e.g. three
        // sets of 4 platforms finish on the twelfth call.
        if(currentLevelProgression == totalLevelProgression)  {
            levelFinishParticle.transform.position = finishLevel.transform.position;
            levelFinishParticle.SetActive(true);
            SoundManager.Instance.StopBG(SoundManager.Instance.bg);
            SoundManager.Instance.PlaySound(SoundManager.Instance.levelFinish1);
            SoundManager.Instance.PlaySound(SoundManager.Instance.levelFinish2);
            LevelFinish(true);
        }
    }
}
