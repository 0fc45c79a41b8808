/*
 * Registers content packs of level collections, turns a chosen level's prefab into the live level
 * root, and handles pausing, completion and moving on to the next level. Awake registers the
 * Inspector's packs, linking each collection back to its packs and each level back to its
 * collection. LoadLevel goes through PreLoadLevel, which unloads the old root, instantiates the
 * new one, strips its AudioListener and pauses its Player; LoadLevel then unpauses, hides the
 * preview camera, starts recording and resets the level timer. The IsLevelPauzed setter broadcasts
 * Pauze or UnPauze to every object under the current root. Pausing, unpausing and GetPreviewCamera
 * all read currentLevelRoot, so they need a loaded level.
 */
#pragma warning disable 618,219

using System;
using UnityEngine;
using System.Linq; 
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class LevelManager : MonoBehaviour
{	
	public const string LevelSelectionScene = "levels";
    public Camera backgroundCamera;
    public GameObject testControlsLevel;
    public SplashMenu splashMenu;
    public InGameButtons inGameButtons;

    public ContentPack mainContent;
    public List<ContentPack> content;

    public delegate void ContentAddedHandler(ContentPack pack);
    public event ContentAddedHandler ContentAdded;

    public event Action Completed;
    public event Action LevelLoaded;

    public delegate void OnLevelCompletedDelegate(LevelInfo levelInfo);
    public delegate void OnLevelStartDelegate(LevelInfo levelInfo);

    /// <summary>
    /// Every distinct collection from all registered packs, in registration order; hidden ones are
    /// filtered out only when counted or indexed.
    /// </summary>
    private List<LevelCollection> levelCollections = new List<LevelCollection>();
    /// <summary>
    /// Keyed by pack name; Dictionary.Add throws on a second pack with the same name.
    /// </summary>
    private Dictionary<string, ContentPack> contentPacks = new Dictionary<string, ContentPack>();

    public LevelInfo CurrentLevel {
        get { return currentLevel; }
    }

    private LevelInfo currentLevel;
    public GameObject currentLevelRoot;

    /// <summary>
    /// A second LevelManager logs an error in Awake but still replaces this reference, so the last
    /// one to wake wins.
    /// </summary>
    private static LevelManager instance;

    public static LevelManager Instance {
        get { return instance; }
    }

    public OnLevelStartDelegate onLevelStartCallback;
    public OnLevelCompletedDelegate onLevelCompletedCallback;

    private void Awake ()
    {
        if(instance != null)
        {
            Debug.LogError("Multiple LevelManagers present in the scene!", this);
        }

        instance = this;

        for(int i = 0; i < content.Count; i++)
        {
            AddContent(content[i]);
        }

        // The ContainsValue check keeps mainContent from being registered twice when it is also
        // listed in content, which would throw on the duplicate name key.
        if(mainContent != null && !contentPacks.ContainsValue(mainContent))
        {
            AddContent(mainContent);
        }
        
        Screen.lockCursor = true;
    }

    private void Start()
    {
        var releaseManager = ReleaseManager.Instance;
        // A release profile with unlockAllContent set unlocks every pack registered during Awake.
        if (releaseManager != null && releaseManager.currentProfile.unlockAllContent)
        {
            Debug.Log("Unlocking All Content");
            SetAllContentPackLockStates(false);
        }
    }

    public void PreLoadLevel(LevelInfo levelinfo)
    {
        // Unity's Destroy takes effect at the end of the frame, so the old root still exists
        // briefly alongside the new one.
        UnloadLevel();

        currentLevel = levelinfo;

        if (levelinfo.prefab != null)
        {
            currentLevelRoot = (GameObject)Object.Instantiate(levelinfo.prefab);

            // The level's own AudioListener is removed, so only listeners outside the level root
            // stay active.
            AudioListener listener = currentLevelRoot.GetComponentInChildren<AudioListener>();

            if(listener != null)
            {
                Object.Destroy(listener);
            }

            //Stop player from accepting input when level is first loaded.
            currentLevelRoot.GetComponentInChildren<Player>().Pauze();
        }
        else
        {
            LevelCollection levels = levelinfo.levelCollection;
            // Placeholder 0 is the level's position in its collection, 1 its name and 2 the
            // collection's name.
            Debug.LogError(string.Format("Level '{1}' at index {0} in collection '{2}' does not have an attached level prefab", levels.IndexOf(levelinfo), levelinfo.name, levels.name));
        }
    }

    public void LoadLevel (LevelInfo levelinfo)
    {
        PreLoadLevel(levelinfo);

        // Running UnPauze here undoes the player pause set in PreLoadLevel and broadcasts UnPauze
        // through the new root.
        IsLevelPauzed = false;

        var previewCam = currentLevelRoot.GetComponentInChildren<PreviewCamera>();

        if(previewCam != null)
        {
            previewCam.camera.enabled = false;
        }

        if(LevelLoaded != null)
        {
            this.InvokeNextFrame(LevelLoaded);
        }

        //Start recording if this game supports it.
        if (Everyplay.IsSupported()) {
            Everyplay.StartRecording();        
        }

        // Played is set before the start callback, so the callback already sees it.
        CurrentLevel.Played = true;
        if (onLevelStartCallback != null)
        {
            onLevelStartCallback(CurrentLevel);
        }
        // The UnPauze above may have started the timer; it is stopped and reset, and firstMoveDone
        // cleared, so later unpausing leaves it at zero until the player has moved.
        LevelTimer.Instance.Stop();	
		LevelTimer.Instance.Reset();
		currentLevelRoot.GetComponentInChildren<Player>().firstMoveDone = false;
	}

    public void UnloadLevel()
    {
        // Time scale goes back to 1 so a slowed or frozen scale does not carry into the next
        // level.
        Time.timeScale = 1.0f;

        if(currentLevelRoot != null)
        {
            Object.Destroy(currentLevelRoot.gameObject);
        }

        if(Everyplay.IsRecording()) {
            Everyplay.StopRecording();
        }
    }

    public void AddContent(ContentPack pack)
    {
        if (pack != null)
        {
            // The dictionary insert runs before any linking, so a duplicate name throws and leaves
            // the pack's collections unlinked.
            contentPacks.Add(pack.name, pack);

            var lcs = pack.levelcollections;
            for(int i = 0; i < lcs.Count; i++)
            {
                var collection = lcs[i];
                // A collection shared by several packs lists each of them here but appears once in
                // levelCollections.
                collection.packs.Add(pack);

                if(!levelCollections.Contains(collection))
                {
                    levelCollections.Add(collection);
                }

                var levels = collection.levels;
                for(int j = 0; j < levels.Count; j++)
                {
                    var level = levels[j];
                    level.levelCollection = collection;
                    if (level.prefab == null)
                    {
                        string message = string.Format("Level {0} '{1}' in LevelCollection '{2}' is missing a prefab!!!", level.number, level.name, collection.name);
                        Debug.LogError(message, collection.gameObject);
                    }
                }
            }

            if(ContentAdded != null)
            {
                ContentAdded(pack);
            }
        }
        else
        {
            Debug.LogError("Tried to add ContentPack but reference was null!", this);
        }
    }

    /// <summary>
    /// Returns false only when the current level is last in its collection; true means a load
    /// happened or waits behind a splash.
    /// </summary>
    public bool LoadNextLevel()
    {
        backgroundCamera.enabled = true;
        LevelCollection levels = CurrentLevel.levelCollection;
        // With five levels and the current one at index 4, nextIndex is 5, which is not below 5,
        // so false is returned.
        int nextIndex = levels.IndexOf(CurrentLevel) + 1;
        if (nextIndex < levels.Length)
        {           
            LevelInfo nextLevel = levels[nextIndex];
            inGameButtons.Disable();
            inGameButtons.PauzeGame();
            // Captures nextLevel; runs at once or when the splash menu closes, and looks up
            // MusicChooser only after LoadLevel has built the new root.
            Action onCloseDelegate = () =>
            {
                LoadLevel(nextLevel);
                inGameButtons.Enable();
                inGameButtons.UnPauzeGame();

                MusicChooser musicChooser = (MusicChooser)currentLevelRoot.GetComponentInChildren(typeof(MusicChooser));
                musicChooser.Initialise();
            };

            if (levels.startSplash == null)
            {
                Debug.Log("Startsplash == null");
                onCloseDelegate();
                return true;
            }
                    
            // Splashes are indexed by level number minus one, not by position: a next level
            // numbered 3 uses entry 2, and with only two entries 2 <= 2 holds, so it loads without
            // a splash.
            if (levels.startSplash.Length <= (Convert.ToInt16(levels[levels.IndexOf (nextLevel)].number)-1))
            {
                Debug.Log("levels.startSplash.Length < (Convert.ToInt16(levels[levels.IndexOf (nextLevel)].number)-1)");	
                onCloseDelegate();
                return true;
            }

            else if (levels.startSplash[(Convert.ToInt16(levels[levels.IndexOf (nextLevel)].number) -1)] != null)
            {
                Debug.Log("levels.startSplash[(Convert.ToInt16(levels[levels.IndexOf (nextLevel)].number) -1)] != null");
                splashMenu.Enable(levels.startSplash[(Convert.ToInt16(levels[levels.IndexOf(nextLevel)].number) - 1)], onCloseDelegate);
            }
            else
            {
                Debug.Log("else");
                onCloseDelegate();
            }
               

            return true;
        }
        else
        {
            return false;
        }
    }


    
    private bool isLevelPauzed;
    public bool IsLevelPauzed
    {
        get { return isLevelPauzed; }
        // The setter always runs Pauze or UnPauze, even when the value is unchanged.
        set
        {
            isLevelPauzed = value;
            if(isLevelPauzed)
            {
                Pauze();
            }
            else
            {
                UnPauze();
            }
            
        }
    }

    private void Pauze()
    {
        // Each Rigidbody under the root is paused, the timer stopped, then a Pauze message sent to
        // every object under the root.
        var rigidbodies = LevelManager.Instance.currentLevelRoot.GetComponentsInChildren<Rigidbody>();
		foreach(var rb in rigidbodies)
		{
			rb.Pauze();
		}

        LevelTimer.Instance.Stop();

        LevelManager.Instance.currentLevelRoot.BroadcastMessage("Pauze");
        //pause recording if possible.
        if(Everyplay.IsRecording()) {
            Everyplay.PauseRecording();
        }
    }

    private void UnPauze()
    {
        // The timer resumes only after the player's first move, so a level not yet played stays at
        // its reset time.
        if (currentLevelRoot.GetComponentInChildren<Player>().firstMoveDone)
        {
            LevelTimer.Instance.StartTimer();
        }

        LevelManager.Instance.currentLevelRoot.BroadcastMessage("UnPauze");
        //Resume recording if possible.
        if(Everyplay.IsPaused()) {
            Everyplay.ResumeRecording();
        }
    }


    public void CompleteLevel()
    {
        // Completed is set before the event and callback fire, so listeners read the updated flag.
        CurrentLevel.Completed = true;

        if(Completed != null)
        {
            Completed();
        }

        if (onLevelCompletedCallback != null)
        {
            onLevelCompletedCallback(CurrentLevel);
        }
    }

    /// <summary>
    /// Unlike PreLoadLevel, this changes neither currentLevel nor pauses a Player; only the
    /// AudioListener is stripped.
    /// </summary>
    public void LoadControlsLevel()
    {
        UnloadLevel();

        if(testControlsLevel != null)
        {
            currentLevelRoot = (GameObject)Object.Instantiate(testControlsLevel);

            AudioListener listener = currentLevelRoot.GetComponentInChildren<AudioListener>();

            if (listener != null)
            {
                Object.Destroy(listener);
            }
        }
    }

    public int GetLevelCollectionCount()
    {
        // Both this and GetLevelCollection use the same hidden filter, so valid indices run from 0
        // to this count minus one.
        var lc = levelCollections.Where(x => x.IsHidden == false).ToList();
        return lc.Count;
    }

    public LevelCollection GetLevelCollection(int index)
    {
        var lc = levelCollections.Where(x => x.IsHidden == false).ToList();
        // An index outside the visible collections throws ArgumentOutOfRangeException.
        return lc[index];
    }

    public void SetContentPackLockedState(string name, bool locked)
    {
        ContentPack pack;
        // An unknown name leaves pack null and the call does nothing.
        contentPacks.TryGetValue(name, out pack);

        if (pack != null)
        {
            pack.IsLocked = locked;
        }
    }
    public void SetAllContentPackLockStates(bool locked)
    {
        foreach(var pack in contentPacks.Values)
        {
            pack.IsLocked = locked;
        }
    }

    public void ResetAllContentPackLockStates()
    {
        foreach(var pack in contentPacks.Values)
        {
            // Each pack decides its own default lock state.
            pack.ResetLockStateToDefault();
        }
    }

    public PreviewCamera GetPreviewCamera()
    {
        return currentLevelRoot.GetComponentInChildren<PreviewCamera>();
    }
    /// <summary>
    /// Runs from the component's context menu in the Inspector.
    /// </summary>
    [ContextMenu("UnlockAll")]
    private void UnlockAll()
    {
        SetAllContentPackLockStates(false);
    }
}
