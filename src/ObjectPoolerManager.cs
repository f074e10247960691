/*
 * Builds one ObjectPooler per pooled prefab at Awake and exposes them all through the static
 * Instance. Each pooler gets its own child GameObject under this manager and is handed its prefab.
 * It is then initialized with the shared parent transform. The pooler fields are overwritten in
 * initData, so only the prefab fields and parent need to be assigned in the inspector.
 * ValriroUtil.isAudioExit reaches AudioPooler through Instance, so this Awake must run before
 * those calls.
 */
using UnityEngine;

public class ObjectPoolerManager : MonoBehaviour {
    public static ObjectPoolerManager Instance { get; private set; }
    public Transform parent;

    public ObjectPooler SkillPooler;
    public GameObject SkillPrefab;

    public ObjectPooler EnemyPooler;
    public GameObject EnemyPrefab;

    public ObjectPooler ExplosionPooler;
    public GameObject ExplosionPrefab;

    public ObjectPooler Explosion2Pooler;
    public GameObject Explosion2Prefab;

    public ObjectPooler TowerPooler;
    public GameObject TowerPrefab;

    public ObjectPooler SunPooler;
    public GameObject SunPrefab;

    public ObjectPooler TileBGPooler;
    public GameObject TileBGPrefab;

    public ObjectPooler DeathPooler;
    public GameObject DeathPrefab;

    public ObjectPooler AudioPooler;
    public GameObject AudioPrefab;
    
    void Awake() {
        Instance = this;
        initData();
    }

    /// <summary>
    /// Calling this again builds a second set of pooler objects and repoints the fields, while the
    /// earlier ones stay in the hierarchy.
    /// </summary>
    public void initData() {
        var p = new GameObject("SkillPooler");
        SkillPooler = p.AddComponent<ObjectPooler>();
        // PooledObject is set before Initialize is called, and a new pooler added here should keep
        // that order.
        SkillPooler.PooledObject = SkillPrefab;
        // As a child of this manager, the pooler object is destroyed together with it.
        p.transform.parent = gameObject.transform;
        SkillPooler.Initialize(parent);

        p = new GameObject("EnemyPooler");
        EnemyPooler = p.AddComponent<ObjectPooler>();
        EnemyPooler.PooledObject = EnemyPrefab;
        p.transform.parent = gameObject.transform;
        EnemyPooler.Initialize(parent);

        p = new GameObject("ExplosionPooler");
        ExplosionPooler = p.AddComponent<ObjectPooler>();
        ExplosionPooler.PooledObject = ExplosionPrefab;
        p.transform.parent = gameObject.transform;
        ExplosionPooler.Initialize(parent);

        p = new GameObject("Explosion2Pooler");
        Explosion2Pooler = p.AddComponent<ObjectPooler>();
        Explosion2Pooler.PooledObject = Explosion2Prefab;
        p.transform.parent = gameObject.transform;
        Explosion2Pooler.Initialize(parent);

        p = new GameObject("TowerPooler");
        TowerPooler = p.AddComponent<ObjectPooler>();
        TowerPooler.PooledObject = TowerPrefab;
        p.transform.parent = gameObject.transform;
        TowerPooler.Initialize(parent);

        p = new GameObject("SunPooler");
        SunPooler = p.AddComponent<ObjectPooler>();
        SunPooler.PooledObject = SunPrefab;
        p.transform.parent = gameObject.transform;
        SunPooler.Initialize(parent);

        p = new GameObject("TileBGPooler");
        TileBGPooler = p.AddComponent<ObjectPooler>();
        TileBGPooler.PooledObject = TileBGPrefab;
        p.transform.parent = gameObject.transform;
        TileBGPooler.Initialize(parent);

        p = new GameObject("DeathPooler");
        DeathPooler = p.AddComponent<ObjectPooler>();
        DeathPooler.PooledObject = DeathPrefab;
        p.transform.parent = gameObject.transform;
        DeathPooler.Initialize(parent);

        // This is the pool that ValriroUtil.isAudioExit scans by object name to cap how many
        // copies of one sound play at once.
        p = new GameObject("AudioPooler");
        AudioPooler = p.AddComponent<ObjectPooler>();
        AudioPooler.PooledObject = AudioPrefab;
        p.transform.parent = gameObject.transform;
        AudioPooler.Initialize(parent);
    }
}
