/*
 * Builds and runs a round on a rows x columns grid. Start zeroes the score unless the round
 * follows a revive, then lays a pooled tile on every cell and puts the hero on the middle cell.
 * Once the hero's Init callback fires, it sets the state to Playing and starts the spawn loop,
 * tagged with the GamePlay scene name. The parallel grids items and transforms hold each cell's
 * kind and object; SetItemAtIndex is public, so other classes can write them too. Spawning picks a
 * cell uniformly among those whose kind is None, and OnDestroy kills every routine with the scene
 * tag.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// The board: rows x columns cells, x below rows and y below columns, each holding an ItemIndex
/// and the Transform standing on it. It opens a round, drops bombs and pickups on empty cells, and
/// ends the round.
/// </summary>
public class GamePlay : Singleton<GamePlay>
{
    [Header("REFERENCES")]
    [SerializeField]
    public int rows = 6;
    [SerializeField]
    public int columns = 8;
    [SerializeField]
    public Transform objectTransform;
    [SerializeField]
    private BoundSize tileSize;
    [SerializeField]
    private float spawnInterval = 1f;
    // One chance in this many, each interval, of a pickup while none is on the board.
    [SerializeField]
    private int itemChance = 4;

    /// <summary>
    /// Indexed [x, y] with x from 0 to rows-1 and y from 0 to columns-1; transforms holds the
    /// object standing on the same cell.
    /// </summary>
    private Enums.ItemIndex[,] items;
    private Transform[,] transforms;

    protected override void Awake()
    {
        base.Awake();
        items = new Enums.ItemIndex[rows, columns];
        transforms = new Transform[rows, columns];
    }

    void Start()
    {
        // A revive goes on with the round's score and gems.
        if (!Singleton<GameManager>.Instance.justRevivedWithGem && !Singleton<GameManager>.Instance.justRevivedWithAd)
        {
            PlayerData.currentScore = 0;
            Singleton<GameManager>.Instance.collectedGems = 0;
        }
        // Resumed before the spawn loop starts, since a paused Timing would keep that loop from
        // ever stepping.
        Timing.ResumeCoroutines();
        // The state stays None until the hero's Init completes, so neither the spawn loop nor the
        // pause handler acts before then.
        Singleton<GameManager>.Instance.SetGameState(Enums.GameState.None);

        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < columns; y++)
            {
                // Needs a Tiles pool in PoolsManager: without one GetPools gives null and this
                // line throws.
                TileBehaviours tile = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.Tiles).GetComponent<TileBehaviours>();
                tile.x = x;
                tile.y = y;
                tile.transform.SetParent(transform);
                tile.transform.position = GetPositionFromIndex(x, y);
                tile.ResetSort();
                tile.gameObject.SetActive(true);
            }
        }

        Singleton<UIBehaviours>.Instance.UpdateScore();
        Singleton<UIBehaviours>.Instance.UpdateDiamonds();

        NinjaBehaviours ninja = Singleton<NinjaBehaviours>.Instance;
        // Integer division picks the upper of the two middle cells on even sizes: with 6 rows and
        // 8 columns the hero starts at (3, 4).
        ninja.x = rows / 2;
        ninja.y = columns / 2;
        // The hero's cell is marked before any spawn, so GetRandomEmptyCell never offers it.
        SetItemAtIndex(ninja.x, ninja.y, ninja.transform, Enums.ItemIndex.Player);
        ninja.Init(GetPositionFromIndex(ninja.x, ninja.y), () =>
        {
            Singleton<GameManager>.Instance.SetGameState(Enums.GameState.Playing);
            // Tagged with the scene name so OnDestroy can kill the loop when the board goes away.
            Timing.RunCoroutine(_SpawnObjects(), Enums._Scene[(int)Enums.Scene.GamePlay]);
        });

        Megacool.Instance.StartRecording();
    }

    public Enums.ItemIndex GetTypeIndexItem(int x, int y)
    {
        return items[x, y];
    }

    public Transform GetTransformAtIndex(int x, int y)
    {
        return transforms[x, y];
    }

    public void SetItemAtIndex(int x, int y, Transform item, Enums.ItemIndex index)
    {
        items[x, y] = index;
        transforms[x, y] = item;
    }

    /// <summary>
    /// Cells are one tile size apart, with the board centred on the origin.
    /// </summary>
    public Vector3 GetPositionFromIndex(int x, int y)
    {
        Vector3 size = tileSize.GetSizeBounds();
        // Centres the grid on 0: with 6 rows, x = 0 gives (0 - 2.5) * size.x and x = 5 gives +2.5
        // tiles; with 8 columns, y = 0 gives -3.5 tiles.
        return new Vector3((x - (rows - 1) / 2f) * size.x, (y - (columns - 1) / 2f) * size.y, 0f);
    }

    IEnumerator<float> _SpawnObjects()
    {
        while (Singleton<GameManager>.Instance.gameState == Enums.GameState.Playing)
        {
            yield return Timing.WaitForSeconds(spawnInterval);
            // Checked again after the wait because the state can leave Playing during it; without
            // this check, one more bomb would drop after the round ended.
            if (Singleton<GameManager>.Instance.gameState != Enums.GameState.Playing)
            {
                yield break;
            }
            SpawnBomb();
            // Only one pickup at a time; with itemChance 4, Random.Range(0, 4) returns 0 to 3, so
            // one interval in four spawns one.
            if (!HasItem() && Random.Range(0, itemChance) == 0)
            {
                SpawnItem();
            }
        }
    }

    void SpawnBomb()
    {
        Vector2 cell;
        // A full board skips this interval's bomb rather than failing.
        if (!GetRandomEmptyCell(out cell))
        {
            return;
        }
        BombBehaviours bomb = Singleton<Pools.PoolsManager>.Instance.GetPools(Enums.PoolID.Bombs).GetComponent<BombBehaviours>();
        // The Vector2 holds whole numbers built from ints, so the casts give back the exact cell.
        bomb.x = (int)cell.x;
        bomb.y = (int)cell.y;
        PlaceObject(bomb.transform, bomb.x, bomb.y, Enums.ItemIndex.Bombs);
        bomb.InitBombs();
    }

    void SpawnItem()
    {
        Vector2 cell;
        if (!GetRandomEmptyCell(out cell))
        {
            return;
        }
        // Random.Range with ints excludes its maximum, so this returns 0 or 1: an even split
        // between diamonds and shields.
        Enums.PoolID poolID = Random.Range(0, 2) == 0 ? Enums.PoolID.Diamonds : Enums.PoolID.Shields;
        ItemsBehaviours item = Singleton<Pools.PoolsManager>.Instance.GetPools(poolID).GetComponent<ItemsBehaviours>();
        PlaceObject(item.transform, (int)cell.x, (int)cell.y, Enums.ItemIndex.Items);
        item.Init();
    }

    void PlaceObject(Transform item, int x, int y, Enums.ItemIndex index)
    {
        item.SetParent(objectTransform);
        item.position = GetPositionFromIndex(x, y);
        SetItemAtIndex(x, y, item, index);
        // Activated last, once the object is positioned and registered on its cell.
        item.gameObject.SetActive(true);
    }

    bool HasItem()
    {
        // Scans every cell each interval, rows * columns checks.
        foreach (Enums.ItemIndex item in items)
        {
            if (item == Enums.ItemIndex.Items)
            {
                return true;
            }
        }
        return false;
    }

    bool GetRandomEmptyCell(out Vector2 cell)
    {
        List<Vector2> empty = new List<Vector2>();
        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < columns; y++)
            {
                if (items[x, y] == Enums.ItemIndex.None)
                {
                    empty.Add(new Vector2(x, y));
                }
            }
        }
        // The choice is uniform over the empty cells; when there are none, cell is a zero vector
        // and callers must rely on the false return.
        cell = empty.Count > 0 ? empty[Random.Range(0, empty.Count)] : new Vector2();
        return empty.Count > 0;
    }

    /// <summary>
    /// Called by a bomb whose blast has finished: it scores a point.
    /// </summary>
    public void RemoveBombs()
    {
        // One point per call, so the score counts the bombs whose blast finished.
        PlayerData.currentScore++;
        Singleton<UIBehaviours>.Instance.UpdateScore(true);
    }

    public void DoGameOver()
    {
        UIBehaviours ui = Singleton<UIBehaviours>.Instance;
        ui.UpdateScoreEndGame();
        ui.UpdateDiamondsEndGame();
        ui.EnableEndGameUI();

        // The same rule as EnableEndGameUI: a revive is offered once a round, from
        // maxScoreToShowRevive on.
        if (!Singleton<GameManager>.Instance.justRevivedWithGem && !Singleton<GameManager>.Instance.justRevivedWithAd && PlayerData.currentScore >= GameConfigs.maxScoreToShowRevive)
        {
            ui.UpdateTimeCount();
            ui.UpdateReviveWait();
        }

        Singleton<SoundSystems>.Instance.PlaySound(Enums.SoundIndex.EndGame);
        Megacool.Instance.StopRecording();
    }

    /// <summary>
    /// Pausing during a round shows the pause screen and stops time; the round stays Playing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Only a pause acts here; resuming changes nothing, so time stays at 0 until other code
        // sets it back, as the ad callbacks in GameManager do.
        if (pauseStatus && Singleton<GameManager>.Instance.gameState == Enums.GameState.Playing)
        {
            Singleton<UIBehaviours>.Instance.UITransformPauseGame.gameObject.SetActive(true);
            Time.timeScale = 0;
        }
    }

    protected override void OnDestroy()
    {
        Timing.KillCoroutines(Enums._Scene[(int)Enums.Scene.GamePlay]);
        base.OnDestroy();
    }
}
