using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Match log: one event for each gather, shrine change, hit and the end, stamped with the match
/// clock, and a snapshot each second. Saved and restored by PauseMenu and LoadGame.
/// </summary>
public class Logger : MonoBehaviour
{
    public PlayerState PState;
    public ShrineManager SManager;
    public PlayerHealthManager PHManager;
    public EnemyHealthManager EHManager;
    public QuitGame QGame;
    public Timer timer;

    public List<GameEvent> events = new List<GameEvent>();
    public List<Sprite> shots = new List<Sprite>();
    // Clock time of the next snapshot; LoadGame moves it on to continue a loaded series.
    public float nextShot = 0f;

    private void Awake()
    {
        PState.GatherEvent += OnGather;
        SManager.BuiltEvent += OnBuilt;
        SManager.DestroyedEvent += OnDestroyed;
        PHManager.PlayerDamagedEvent += OnPlayerDamaged;
        EHManager.EnemyDamagedEvent += OnEnemyDamaged;
        QGame.GameOverEvent += OnGameOver;
    }

    // PState is an asset that outlives the scene, so its listener must go with the logger.
    private void OnDestroy()
    {
        PState.GatherEvent -= OnGather;
        SManager.BuiltEvent -= OnBuilt;
        SManager.DestroyedEvent -= OnDestroyed;
        PHManager.PlayerDamagedEvent -= OnPlayerDamaged;
        EHManager.EnemyDamagedEvent -= OnEnemyDamaged;
        QGame.GameOverEvent -= OnGameOver;
    }

    private void Update()
    {
        if (timer.GetTime() >= nextShot)
        {
            Texture2D shot = ScreenCapture.CaptureScreenshotAsTexture();
            shots.Add(Sprite.Create(shot, new Rect(0, 0, shot.width, shot.height), new Vector2(0.5f, 0.5f)));
            nextShot = Mathf.Floor(timer.GetTime()) + 1f;
        }
    }

    private TimeStamp Now()
    {
        return new TimeStamp(timer.GetTime());
    }

    private void OnGather(ResourceGatheredEvent.ResourceType type)
    {
        events.Add(new ResourceGatheredEvent(Now(), type));
    }

    private void OnBuilt(Shrine shrine)
    {
        events.Add(new ShrineBuiltEvent(Now(), shrine.isPlayers, shrine.type));
    }

    private void OnDestroyed(Shrine shrine)
    {
        events.Add(new ShrineDestroyedEvent(Now(), shrine.isPlayers, shrine.type));
    }

    private void OnPlayerDamaged(float dmg)
    {
        events.Add(new DamageRecievedEvent(Now(), dmg));
    }

    private void OnEnemyDamaged(float dmg)
    {
        events.Add(new DamageDealtEvent(Now(), dmg));
    }

    private void OnGameOver()
    {
        events.Add(new GameEvent(GameEvent.GameEventType.END_GAME_EVENT, Now()));
    }
}
