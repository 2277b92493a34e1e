/*
 * Builds an endless level from pooled modules: while the player is within modulesSpawnDistance of
 * the last module's right end, a random free module is attached there. The difficulty tier is
 * chosen by time since the level started, easy first, then mid, then hard. A spawned module leaves
 * its free list and is added back through its OnDespawn callback when it disables itself. A reset
 * in endless mode with no checkpoint disables everything and starts again from the first anchor.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingLevelTiles : MonoBehaviour
{
    [SerializeField] private Transform firstAnchor;
    [SerializeField] private float modulesSpawnDistance;
    [SerializeField] private float modulesDespawnDistance;
    [SerializeField] private LevelModule[] easyModules;
    [SerializeField] private LevelModule[] midModules;
    [SerializeField] private LevelModule[] hardModules;
    /// <summary>
    /// Free lists hold modules that can be spawned now; spawning removes from them and despawning
    /// adds back.
    /// </summary>
    private List<LevelModule> availableEasyModules;
    private List<LevelModule> availableMidModules;
    private List<LevelModule> availableHardModules;
    [SerializeField] private float timeToMidModules;
    [SerializeField] private float timeToHardModules;

    /// <summary>
    /// Null means nothing is placed yet; Update spawns only when this is set, so InitializeLevel
    /// must place the first module.
    /// </summary>
    private LevelModule lastModule;
    private float levelStartTime;
    private int randomIndex;

    #region Update
    private void Update()
    {
        if (lastModule != null)
        {
            // Example: spawn distance 20, player at x 35 and last right anchor at 55 spawns a
            // module; at most one spawns per frame.
            if (GameManager.instance.playerTransform.position.x + modulesSpawnDistance >= lastModule.rightAnchor.position.x)
                SpawnRandom();
        }
    }
    #endregion

    #region Initialization
    private void SetLists()
    {
        availableEasyModules = new List<LevelModule>(easyModules);
        availableMidModules = new List<LevelModule>(midModules);
        availableHardModules = new List<LevelModule>(hardModules);
    }

    private void TurnOffAllModules()
    {
        // Disabling an active module fires its OnDespawn and returns it to its free list; the
        // Contains checks keep modules that are already free from being added twice.
        foreach (LevelModule module in easyModules)
            module.gameObject.SetActive(false);
        foreach (LevelModule module in midModules)
            module.gameObject.SetActive(false);
        foreach (LevelModule module in hardModules)
            module.gameObject.SetActive(false);
        lastModule = null;
    }

    private void InitializeLevel()
    {
        // levelStartTime is the zero point for the tier timers in SpawnRandom.
        levelStartTime = Time.time;
        SpawnRandom();
    }

    private void HandleLevelReset()
    {
        // With a checkpoint set, the placed modules and the start time are left as they are.
        if (LevelManager.IsEndlessMode() && Checkpoint.currentCheckpoint == null)
        {
            TurnOffAllModules();
            InitializeLevel();
        }
    }
    #endregion

    #region Spawning modules
    private void SpawnRandom()
    {
        // Hard is checked first, so it wins once both timers pass: timeToMid 30 and timeToHard 60
        // give easy before 30 s, mid from 30 s and hard from 60 s.
        if (Time.time - levelStartTime >= timeToHardModules)
        {
            randomIndex = Random.Range(0, availableHardModules.Count);
            // Mid and hard modules join to lastModule with no firstAnchor fallback, so they rely
            // on a module having been placed before them.
            availableHardModules[randomIndex].JoinTo(lastModule);

            lastModule = availableHardModules[randomIndex];
            availableHardModules.RemoveAt(randomIndex);
        }
        else if (Time.time - levelStartTime >= timeToMidModules)
        {
            randomIndex = Random.Range(0, availableMidModules.Count);
            availableMidModules[randomIndex].JoinTo(lastModule);

            lastModule = availableMidModules[randomIndex];
            availableMidModules.RemoveAt(randomIndex);
        }
        else
        {
            randomIndex = Random.Range(0, availableEasyModules.Count);
            if (lastModule != null)
                availableEasyModules[randomIndex].JoinTo(lastModule);
            else
                availableEasyModules[randomIndex].JoinTo(firstAnchor);

            lastModule = availableEasyModules[randomIndex];
            availableEasyModules.RemoveAt(randomIndex);
        }
        // JoinTo only positions the module; activating it starts its Update despawn checks.
        lastModule.gameObject.SetActive(true);
    }
    #endregion

    #region Despawn Handlers
    private void HandleDespawnEasy(LevelModule module)
    {
        // Contains prevents duplicates when a module is disabled while already free.
        if (!availableEasyModules.Contains(module))
            availableEasyModules.Add(module);
    }

    private void HandleDespawnMid(LevelModule module)
    {
        if (!availableMidModules.Contains(module))
            availableMidModules.Add(module);
    }

    private void HandleDespawnHard(LevelModule module)
    {
        if (!availableHardModules.Contains(module))
            availableHardModules.Add(module);
    }
    #endregion

    #region Event Subscription
    private void Awake()
    {
        Subscribe();
        SetLists();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        SubscribeToAllDespawns();
        GameManager.OnLevelReset += HandleLevelReset;
    }

    private void Unsubscribe()
    {
        UnsubscribeToAllDespawns();
        GameManager.OnLevelReset -= HandleLevelReset;
    }

    private void SubscribeToAllDespawns()
    {
        foreach (LevelModule module in easyModules)
        {
            module.OnDespawn += HandleDespawnEasy;
            // Each module's despawn distance is overwritten with this pooler's setting.
            module.despawnDistance = modulesDespawnDistance;
        }
        foreach (LevelModule module in midModules)
        {
            module.OnDespawn += HandleDespawnMid;
            module.despawnDistance = modulesDespawnDistance;
        }
        foreach (LevelModule module in hardModules)
        {
            module.OnDespawn += HandleDespawnHard;
            module.despawnDistance = modulesDespawnDistance;
        }
    }

    private void UnsubscribeToAllDespawns()
    {
        foreach (LevelModule module in easyModules)
        {
            module.OnDespawn -= HandleDespawnEasy;
        }
        foreach (LevelModule module in midModules)
        {
            module.OnDespawn -= HandleDespawnMid;
        }
        foreach (LevelModule module in hardModules)
        {
            module.OnDespawn -= HandleDespawnHard;
        }
    }
    #endregion
}
