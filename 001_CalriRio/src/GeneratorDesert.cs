/*
 * Builds a desert level as a coroutine. For some maps it hands the whole job to a
 * GeneratorOriginal. Otherwise it fills a height grid, raises a 2×2 home pad on the highest spot,
 * gets a path from MapGenerator, carves that path into level runs and single steps, registers
 * waypoints, and then spawns terrain blocks, props and oriented path tiles. The shared Generator
 * state (terrain, width, length, maxHeight, _terrainOffset, pathStartPosition) is written in that
 * order, and later steps read the path heights set earlier. With percent below 1 the build is
 * partial and timed, and it can stop before the house is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GeneratorDesert : Generator
{
    /// <summary>
    /// Fallback generator for maps whose home-town id is a multiple of 3; it is given this
    /// generator's world before it runs.
    /// </summary>
    [SerializeField] private GeneratorOriginal _generatorOriginal;

    public override IEnumerator GenerateCoroutine(int randomSeed, float percent = 1)
    {
        // The delegate runs as its own coroutine, and pathStartPosition is copied right after
        // StartCoroutine returns, so it holds whatever the delegate had set by its first yield.
        if (MapManager.homeTownCurrentMapId % 3 == 0)
        {
            MapGenerator.hasSecondPath = false;
            _generatorOriginal.SetGenerator(currentWorld);
            StartCoroutine(_generatorOriginal.GenerateCoroutine(randomSeed, percent));
            pathStartPosition = _generatorOriginal.pathStartPosition;
            yield break;
        }

        CleanOldMap();
        // Gold rush forces index 0, which passes the %11 test below and gives an all-zero height
        // grid.
        int currentMapIndex = GoldRushManager.onGoldRush ? 0 : MapManager.homeTownCurrentMapId;

        if (MissionManager.onMission)
        {
            length = 25;
            width = 3;
        }
        else if (GoldRushManager.onGoldRush)
        {
            width = 7;
            length = 7;
        }
        else
        {
            // Normal maps are square: 8 plus the truncated 4 × random value on each side.
            length = 8 + (int)(4 * RandomUtils.Value(randomSeed));
            width = length;
        }

        // Outside missions the height cap shrinks as the map grows: 8×8 gives 140/16 = 8, and
        // 11×11 gives 140/22 = 6.
        maxHeight = MissionManager.onMission ? 10 : 140 / (width + length);

        terrain = new int[width, length];
        // Half the grid size; subtracting it from grid coordinates centres waypoint positions on
        // the origin.
        _terrainOffset = new Vector3(terrain.GetLength(0) / 2.0f, 0, terrain.GetLength(1) / 2.0f);
        SetDesertWaterLayer(width, length);

        // A slope of 0 means flat ground at height 3; otherwise height rises by one every slope
        // columns along x.
        int slope = (int)(3 * RandomUtils.Value(randomSeed));
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < length; j++)
            {
                // Index % 4 == 1 flattens a cross-shaped band to 0, covering rows or columns
                // strictly between a quarter and three quarters. Example: slope 2 and column 5
                // outside the band give 5 / 2 + 1 = 3.
                if (currentMapIndex % 4 == 1 && ((i > width / 4 && i < width * 3 / 4) || (j > length / 4 && j < length * 3 / 4)))
                    terrain[i, j] = 0;
                else if (currentMapIndex % 11 == 0)
                    terrain[i, j] = 0;
                else if (slope > 0)
                    terrain[i, j] = i / slope + 1;
                else
                    terrain[i, j] = 3;
            }
        }


        // Finds the 2×2 block with the highest mean height. The strict comparison keeps the first
        // maximum, and an all-zero grid leaves the corner (0,0).
        float highestVertex = 0;
        int highestX = 0;
        int highestZ = 0;
        for (int i = 0; i < width - 1; i++)
        {
            for (int j = 0; j < length - 1; j++)
            {
                int a = terrain[i, j];
                int b = terrain[i + 1, j];
                int c = terrain[i, j + 1];
                int d = terrain[i + 1, j + 1];
                float current = (a + b + c + d) / 4.0f;
                if (highestVertex < current)
                {
                    highestVertex = current;
                    highestX = i;
                    highestZ = j;
                }
            }
        }

        // Pad height is clamped to 5–10 and truncated. Example: slope 1 on an 8-wide map peaks at
        // columns 6–7, mean (7+8+7+8)/4 = 7.5, so the pad is 7.
        int highest = (int)Mathf.Clamp(highestVertex, 5, 10);
        for (int i = 0; i <= 1; i++)
        {
            for (int j = 0; j <= 1; j++)
            {
                terrain[i + highestX, j + highestZ] = highest;
            }
        }

        int count = 0;
        // The house stays inactive until the terrain and the path are fully built.
        Vector3 housePos = new Vector3(highestX + 0.5f, highest + 0.5f, highestZ + 0.5f);
        var houseGO = SpawnObject(_home, housePos);
        houseGO.SetActive(false);

        // First, find path
        MapGenerator map = PathFromHome(randomSeed, terrain,
            new Vector3(highestX, 0, highestZ));
        // The last entry of coords is the home end and index 0 is the spawn end; the home end is
        // raised to pad height so the path leaves the house level.
        List<Vector2> path = map.coords;
        Vector2 firstPos = path[path.Count - 1];
        terrain[(int)firstPos.x, (int)firstPos.y] = highest;

        // Walks from home toward spawn, keeping the running height in lastHigh, so the path only
        // stays level or drops by one.
        int lastHigh = highest;
        int splitHigh = -1;
        int nextElevated = 1;
        for (int i = path.Count - 1; i >= 0; i--)
        {
            if (i <= 1 || i == path.Count - 1)
            {
                terrain[(int)path[i].x, (int)path[i].y] = lastHigh;
                continue;
            }

            // Cells within three steps of the split stay level, and their height is kept in
            // splitHigh.
            if (MapGenerator.hasSecondPath && i <= path.Count - map.splitStep + 3 &&
                i >= path.Count - map.splitStep - 3)
            {
                terrain[(int)path[i].x, (int)path[i].y] = lastHigh;
                splitHigh = lastHigh;
                continue;
            }

            // When both neighbours share a column or a row, the cell is not a corner. Corners
            // never change height, so drops only land on straight runs.
            if (path[i + 1].x == path[i - 1].x || path[i + 1].y == path[i - 1].y)
            {
                // Near the start of the secondary branch the height resets to splitHigh, so that
                // branch starts level with the junction.
                if (MapGenerator.hasSecondPath && i > path.Count - map.secondaryStartStep - 3 &&
                    i <= path.Count - map.secondaryStartStep + 3)
                {
                    lastHigh = splitHigh;
                    terrain[(int)path[i].x, (int)path[i].y] = lastHigh;
                }
                else if (nextElevated > 0)
                    terrain[(int)path[i].x, (int)path[i].y] = lastHigh;
                else
                {
                    // Drops only while above 1, so the path never goes below height 1 here. After
                    // a drop, nextElevated gets a random count of straight cells to keep level.
                    if (lastHigh > 1 || lastHigh >= highest - 1)
                        terrain[(int)path[i].x, (int)path[i].y] = lastHigh -= 1;
                    else
                        terrain[(int)path[i].x, (int)path[i].y] = lastHigh;
                    nextElevated = RandomUtils.Range(randomSeed, 0, 5);
                }
                nextElevated--;
            }
            else
            {
                terrain[(int)path[i].x, (int)path[i].y] = lastHigh;
            }
        }

        WaypointManager.Init();
        for (int i = 0; i < path.Count; i++)
        {
            int current_x = (int)path[i].x;
            int current_y = (int)path[i].y;
            float height = terrain[current_x, current_y];

            if (i < path.Count - 1)
            {
                int next_x = (int)path[i + 1].x;
                int next_y = (int)path[i + 1].y;
                // Height becomes the mean of this cell and the next: 4 then 5 gives 4.5, so the
                // waypoint sits midway up a step.
                height -= (terrain[current_x, current_y] - terrain[next_x, next_y]) * 0.5f;
            }

            var pos = new Vector3(path[i].x, height, path[i].y) - _terrainOffset;

            bool isSecondary = false;

            if (i == 0)
            {
                pathStartPosition = pos;
                CheckNewStartEvent(pathStartPosition);
            }

            if (MapGenerator.hasSecondPath)
            {
                // From secondarySpawnIndex up to, but not including, intersectionIndex the cells
                // go to route 1 only. The junction and every cell after it go to both routes, and
                // all other cells go to route 0.
                int secondarySpawnIndex = path.Count - map.secondaryStartStep - 1;
                int intersectionIndex = path.Count - map.splitStep;
                if (i == secondarySpawnIndex)
                {
                    SecondarySpawnPoint.SetPortalPosition(pos);
                }
                else if (i == intersectionIndex)
                {
                    _intersectionGO.SetActive(true);
                    _intersectionGO.transform.position = pos;
                    _intersectionGO.transform.rotation = Quaternion.identity;
                }

                if (i >= secondarySpawnIndex && i < intersectionIndex)
                {
                    isSecondary = true;
                }

                if (isSecondary || i >= intersectionIndex)
                {
                    WaypointManager.AddWaypoint(1, pos);
                }
            }
            else
            {
                // Without a second route, the junction marker and the portal are hidden; this runs
                // once per path cell.
                _intersectionGO.SetActive(false);
                SecondarySpawnPoint.instance.TogglePortal(false);
            }

            if (!isSecondary)
            {
                WaypointManager.AddWaypoint(0, pos);
            }
        }

        int minHeight = -1;
        // Rough block budget used to cut partial builds short: 8×8 with maxHeight 8 gives 256, so
        // percent 0.5 stops after block 129.
        int totalBlock = width * length * maxHeight / 2;
        int builtBlock = 0;
        float propDensity = 0.3f;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < width; j++)
            {
                for (int h = 0; h < terrain[j, i]; h++)
                {
                    // The top slot of a path cell is left empty for its path tile; IsOnPath scans
                    // the whole path on each check.
                    if (h == terrain[j, i] - 1 && IsOnPath(path, j, i))
                    {
                        continue;
                    }

                    var prefabBlock = h == terrain[j, i] - 1 ? currentWorld.blockTop : currentWorld.blockSide;
                    var position = new Vector3(j, h, i);
                    var blockGO = SpawnObject(prefabBlock, position);
                    blockGO.name = prefabBlock.name + (count++).ToString("D3");
                    builtBlock++;
                    if (percent < 0.8f && builtBlock > totalBlock * percent)
                    {
                        // Stopping here also skips the path tiles and the house activation.
                        yield break;
                    }

                    // Randomly add prop
                    if (prefabBlock == currentWorld.blockTop
                        && RandomUtils.Value(randomSeed) < propDensity
                        && Vector3.Distance(position, housePos) > 6
                        && currentWorld != null
                        && currentWorld.decorations.Length > 0)
                    {
                        var randomPropIndex = RandomUtils.Range(randomSeed, 0, currentWorld.decorations.Length);
                        var propGO = SpawnObject(currentWorld.decorations[randomPropIndex].gameObject,
                            position + Vector3.up * 0.5f);
                        Rigidbody rb = propGO.GetComponent<Rigidbody>();
                        if (rb != null)
                            rb.isKinematic = true;
                    }

                    // Terrain blocks go on layer 12; path tiles get layer 13 further down.
                    blockGO.layer = 12;
                }

                if (minHeight == -1 || minHeight > terrain[j, i])
                {
                    minHeight = terrain[j, i];
                }
            }
        }

        // Lays tiles from home toward spawn, so lastY holds the height of the home-side neighbour.
        builtBlock = 0;
        Vector2 lastSpot = housePos;
        int lastY = -1;
        for (int i = path.Count - 1; i >= 0; i--)
        {
            int current_x = (int)path[i].x;
            int current_y = (int)path[i].y;
            var y = terrain[current_x, current_y];
            int nextY = y;
            bool isCorner = false;

            // Builds above 0.8 draw only part of the path: 20 cells at 0.9 give 20 × 0.1 × 5 = 10
            // tiles. At 0.8 or below the limit is zero.
            if (builtBlock >= path.Count * (percent - 0.8f) * 5 && percent < 1)
            {
                yield break;
            }

            builtBlock++;

            Vector2 pathVector = Vector2.right;

            if (i > 0)
            {
                nextY = terrain[(int)path[i - 1].x, (int)path[i - 1].y];
                // pathVector points from the spawn-side neighbour into this cell; a corner is
                // where the two neighbours differ in both x and y.
                pathVector = path[i] - path[i - 1];
                if (i < path.Count - 1)
                {
                    isCorner = path[i - 1].y != path[i + 1].y && path[i - 1].x != path[i + 1].x;
                }
                else
                {
                    // At the home end, the missing neighbour is the adjacent cell marked "S" in
                    // map.getIm(), checked up, down, left, then right. The house turns to face it,
                    // and lastSpot takes that cell.
                    var decos = map.getIm();
                    if (current_y < length && decos[current_x, current_y + 1] == "S")
                    {
                        lastSpot = path[i] + Vector2.up;
                        houseGO.transform.forward = Vector3.forward;
                    }
                    else if (current_y > 0 && decos[current_x, current_y - 1] == "S")
                    {
                        lastSpot = path[i] + Vector2.down;
                        houseGO.transform.forward = Vector3.back;
                    }
                    else if (current_x > 0 && decos[current_x - 1, current_y] == "S")
                    {
                        houseGO.transform.forward = Vector3.left;
                        lastSpot = path[i] + Vector2.left;
                    }
                    else if (current_x < width && decos[current_x + 1, current_y] == "S")
                    {
                        houseGO.transform.forward = Vector3.right;
                        lastSpot = path[i] + Vector2.right;
                    }

                    isCorner = path[i - 1].y != lastSpot.y && path[i - 1].x != lastSpot.x;
                }
            }
            else
            {
                // For the spawn cell, the direction into the map comes from the edge it lies on, with
                // down (from the far edge) as the fallback.
                if (current_x == 0)
                {
                    pathVector = Vector2.right;
                }
                else if (current_x == width - 1)
                {
                    pathVector = Vector2.left;
                }
                else if (current_y == 0)
                {
                    pathVector = Vector2.up;
                }
                else
                {
                    pathVector = Vector2.down;
                }

                var spawnSpot = path[i] + pathVector;
                isCorner = path[i + 1].y != spawnSpot.y && path[i + 1].x != spawnSpot.x;
            }

            // The prefab is chosen before isCorner is forced for the spawn cell, so forcing it
            // only affects the rotation.
            var pathPrefab = isCorner ? currentWorld.blockPathCorner : currentWorld.blockPath;
            if (i <= 0)
            {
                isCorner = true;
            }

            // The tile sits in the top slot that the terrain loop left empty.
            var py = y - 1.0f;

            // Climbing toward spawn uses a stair half a unit lower. Descending uses one half a
            // unit higher, with a side block under it: lastY 5 and y 4 give a stair at 3.5 over a
            // block at 3. Because lastY starts at -1, the home-end tile is never a stair.
            if (lastY > 0 && y > lastY)
            {
                pathPrefab = _stairs;
                py -= 0.5f;
            }
            else if (y < lastY)
            {
                pathPrefab = _stairs;
                py += 0.5f;
                SpawnObject(currentWorld.blockSide, new Vector3(path[i].x, py - 0.5f, path[i].y));
            }

            var pathGO = SpawnObject(pathPrefab, new Vector3(path[i].x, py, path[i].y));
            pathGO.name = pathPrefab.name + (count++).ToString("D3");
            if (percent < 1)
            {
                // Partial builds pause 0.05 s per tile so the path appears piece by piece.
                yield return new WaitForSeconds(0.05f);
            }

            pathGO.layer = 13;

            if (y > lastY && i < path.Count - 1)
            {
                pathVector *= -1;
            }

            // Direction to yaw: (0,1) → 0°, (1,0) → 90°, (0,-1) → 180°, (-1,0) → 270°.
            var angle = 0f;
            if (pathVector.x == 0)
                angle = pathVector.y == 1 ? 0 : 180;
            else
                angle = pathVector.x == 1 ? 90 : 270;

            if (isCorner)
            {
                Vector2 lastDirection = Vector2.right;
                if (i < path.Count - 1)
                {
                    lastDirection = path[i] - path[i + 1];
                }
                else
                {
                    // last spot to home
                    lastDirection = path[i] - lastSpot;
                }

                // lastDirection points from the home-side neighbour into this cell. These four
                // turns need the corner piece rotated a further 90°: lastDirection (0,1) with
                // pathVector (-1,0) gives 270 + 90 = 360°.
                if ((lastDirection.y == 1 && pathVector.x == -1)
                    || (lastDirection.x == 1 && pathVector.y == 1)
                    || (lastDirection.x == -1 && pathVector.y == -1)
                    || (lastDirection.y == -1 && pathVector.x == 1))
                {
                    angle += 90;
                }
            }

            pathGO.transform.rotation = Quaternion.Euler(0, angle, 0);
            lastY = y;
        }

        houseGO.SetActive(true);
        CheckLoadingNewMap();
        if (percent < 1)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    private MapGenerator PathFromHome(int randomSeed, int[,] terrain, Vector3 housePos)
    {
        MapGenerator map = new MapGenerator(randomSeed, width, length, housePos, 0.05f);
        return map;
    }

    /// <summary>
    /// True for the four cells of the 2×2 pad whose lowest corner is (highestX, highestZ).
    /// </summary>
    private bool IsHome(int x, int z, int highestX, int highestZ)
    {
        return (x >= highestX && x <= highestX + 1)
               && (z >= highestZ && z <= highestZ + 1);
    }

    /// <summary>
    /// Linear scan comparing truncated coordinates; returns false for an empty path.
    /// </summary>
    private bool IsOnPath(List<Vector2> path, int x, int z)
    {
        for (int i = 0; i < path.Count; i++)
        {
            if ((int)path[i].x == x && (int)path[i].y == z)
            {
                return true;
            }
        }

        return false;
    }

    private void SetDesertWaterLayer(int width, int length)
    {
        // Does nothing without a Generator instance. Otherwise it places the sea plane at a fixed
        // spot and scales it five units past the map in x and z.
        if (Generator.instance == null)
            return;
        SeaWaveManager.instance.transform.position = new Vector3(-0.5f, -1.2f, -0.5f);
        SeaWaveManager.instance.transform.localScale = new Vector3(width + 5, 2, length + 5);
    }
}
