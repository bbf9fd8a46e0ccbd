using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the enemy path on a width x length grid with a seeded walk from beside the house to a map
/// edge. A walk never touches itself or another, so each route's consecutive points are grid
/// neighbours. pathPoints runs from the spawn cell on the edge to the cell beside the house. With
/// a second path it is [main start][secondary: its spawn up to beside the intersection][shared:
/// the intersection up to beside the house].
/// </summary>
public class PathGenerator {
    #region Properties
    public static bool hasSecondPath;
    /// <summary>
    /// Number of steps of the current map's main route.
    /// </summary>
    public static int step;

    private const int MAX_SEARCH_STEPS = 4000;
    private const float SECOND_PATH_CHANCE = 0.5f;
    private const float KEEP_DIRECTION_CHANCE = 0.6f;
    private static readonly PathPoint[] DIRECTIONS = { PathPoint.right, PathPoint.left, PathPoint.forward, PathPoint.back };

    public List<PathPoint> pathPoints { get; private set; }
    /// <summary>
    /// Points from the intersection to the house, so the intersection is at pathPoints.Count - splitStep.
    /// </summary>
    public int splitStep { get; private set; }
    /// <summary>
    /// The secondary spawn is at pathPoints.Count - secondaryStartStep - 1.
    /// </summary>
    public int secondaryStartStep { get; private set; }

    private int _seed;
    private int _width;
    private int _length;
    // null is empty, "S" a house cell, a number the step from the house, "F" a spawn cell.
    private string[,] _im;
    private int _searchSteps;
    private List<PathPoint> _bestPath;
    #endregion

    #region Constructor
    public PathGenerator(int seed, int width, int length, Vector3 housePosition) {
        _seed = seed;
        _width = width;
        _length = length;
        // One larger than the grid: callers read one cell past the last row and column.
        _im = new string[width + 1, length + 1];

        int houseX = (int)housePosition.x;
        int houseZ = (int)housePosition.z;
        List<PathPoint> starts = new List<PathPoint>();
        for(int i = 0; i <= 1; i++) {
            for(int j = 0; j <= 1; j++) {
                if(IsInGrid(new PathPoint(houseX + i, houseZ + j))) {
                    _im[houseX + i, houseZ + j] = "S";
                }
            }
        }
        for(int i = -1; i <= 2; i++) {
            for(int j = -1; j <= 2; j++) {
                // Cells beside the platform, not on its corners' diagonals.
                PathPoint cell = new PathPoint(houseX + i, houseZ + j);
                if((i == -1 || i == 2) != (j == -1 || j == 2) && IsFree(cell)) {
                    starts.Add(cell);
                }
            }
        }
        Shuffle(starts);

        // The walk runs from the house outward, so index 0 is beside the house.
        int minLength = Mathf.Max(3, (width + length) / 2);
        int targetLength = RandomUtils.Range(_seed, minLength, Mathf.Max(minLength, width * length / 3) + 1);
        List<PathPoint> mainWalk = null;
        for(int i = 0; i < starts.Count && mainWalk == null; i++) {
            mainWalk = FindWalk(starts[i], 1, targetLength);
        }
        if(mainWalk == null) {
            // Without a walk in the budget, the path runs straight away from the house.
            mainWalk = new List<PathPoint> { starts[0] };
            foreach(PathPoint direction in DIRECTIONS) {
                PathPoint house = starts[0] - direction;
                for(PathPoint next = starts[0] + direction; IsInGrid(house) && _im[house.x, house.z] == "S" && IsFree(next); next += direction) {
                    mainWalk.Add(next);
                    _im[next.x, next.z] = mainWalk.Count.ToString();
                }
            }
        }

        hasSecondPath = false;
        splitStep = 0;
        secondaryStartStep = 0;
        List<PathPoint> secondaryWalk = null;
        int split = 0;
        if(mainWalk.Count >= 8 && RandomUtils.Value(_seed) < SECOND_PATH_CHANCE) {
            // The intersection leaves at least three points on each side of it.
            List<int> splits = new List<int>();
            for(int i = 2; i < mainWalk.Count - 3; i++) {
                splits.Add(i);
            }
            Shuffle(splits);
            foreach(int candidate in splits) {
                secondaryWalk = FindSecondaryWalk(mainWalk, candidate);
                if(secondaryWalk != null) {
                    split = candidate;
                    break;
                }
            }
        }

        pathPoints = new List<PathPoint>();
        if(secondaryWalk == null) {
            AddReversed(mainWalk, 0, mainWalk.Count - 1);
        } else {
            hasSecondPath = true;
            AddReversed(mainWalk, split + 1, mainWalk.Count - 1);
            AddReversed(secondaryWalk, 0, secondaryWalk.Count - 1);
            AddReversed(mainWalk, 0, split);
            splitStep = split + 1;
            secondaryStartStep = splitStep + secondaryWalk.Count - 1;
        }
        step = mainWalk.Count;
    }
    #endregion

    #region Methods
    public string[,] getIm() {
        return _im;
    }

    private List<PathPoint> FindSecondaryWalk(List<PathPoint> mainWalk, int split) {
        PathPoint intersection = mainWalk[split];
        foreach(PathPoint direction in DIRECTIONS) {
            PathPoint start = intersection + direction;
            if(IsFree(start) && CountPathNeighbours(start) == 1) {
                List<PathPoint> walk = FindWalk(start, split + 1, RandomUtils.Range(_seed, 3, mainWalk.Count / 2 + 1));
                if(walk != null && walk.Count >= 3) {
                    return walk;
                }
                if(walk != null) {
                    foreach(PathPoint point in walk) {
                        _im[point.x, point.z] = null;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Seeded depth-first walk from start to an edge cell, at least targetLength long when found in
    /// the search budget, otherwise the longest found. The cells of the result stay marked.
    /// </summary>
    private List<PathPoint> FindWalk(PathPoint start, int startDepth, int targetLength) {
        _searchSteps = 0;
        _bestPath = null;
        List<PathPoint> walk = new List<PathPoint> { start };
        _im[start.x, start.z] = startDepth.ToString();
        if(!Walk(walk, startDepth, targetLength)) {
            _im[start.x, start.z] = null;
            walk = _bestPath;
            if(walk == null) {
                return null;
            }
            for(int i = 0; i < walk.Count; i++) {
                _im[walk[i].x, walk[i].z] = (startDepth + i).ToString();
            }
        }
        PathPoint end = walk[walk.Count - 1];
        _im[end.x, end.z] = "F";
        return walk;
    }

    private bool Walk(List<PathPoint> walk, int startDepth, int targetLength) {
        PathPoint current = walk[walk.Count - 1];
        if(walk.Count >= 2 && IsOnEdge(current)) {
            if(walk.Count >= targetLength) {
                return true;
            }
            if(_bestPath == null || walk.Count > _bestPath.Count) {
                _bestPath = new List<PathPoint>(walk);
            }
        }

        List<PathPoint> directions = new List<PathPoint>(DIRECTIONS);
        Shuffle(directions);
        if(walk.Count >= 2 && RandomUtils.Value(_seed) < KEEP_DIRECTION_CHANCE) {
            // Going on straight first gives longer straight runs.
            PathPoint lastDirection = current - walk[walk.Count - 2];
            directions.Remove(lastDirection);
            directions.Insert(0, lastDirection);
        }

        foreach(PathPoint direction in directions) {
            if(++_searchSteps > MAX_SEARCH_STEPS) {
                return false;
            }
            PathPoint next = current + direction;
            // The next cell may touch the path only at the current cell.
            if(!IsFree(next) || CountPathNeighbours(next) > 1) {
                continue;
            }
            walk.Add(next);
            _im[next.x, next.z] = (startDepth + walk.Count - 1).ToString();
            if(Walk(walk, startDepth, targetLength)) {
                return true;
            }
            walk.RemoveAt(walk.Count - 1);
            _im[next.x, next.z] = null;
        }
        return false;
    }

    private int CountPathNeighbours(PathPoint cell) {
        int count = 0;
        foreach(PathPoint direction in DIRECTIONS) {
            PathPoint neighbour = cell + direction;
            if(IsInGrid(neighbour) && _im[neighbour.x, neighbour.z] != null && _im[neighbour.x, neighbour.z] != "S") {
                count++;
            }
        }
        return count;
    }

    private void AddReversed(List<PathPoint> walk, int from, int to) {
        for(int i = to; i >= from; i--) {
            pathPoints.Add(walk[i]);
        }
    }

    private void Shuffle<T>(List<T> list) {
        for(int i = list.Count - 1; i > 0; i--) {
            int j = RandomUtils.Range(_seed, 0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    private bool IsInGrid(PathPoint cell) {
        return cell.x >= 0 && cell.z >= 0 && cell.x < _width && cell.z < _length;
    }

    private bool IsFree(PathPoint cell) {
        return IsInGrid(cell) && _im[cell.x, cell.z] == null;
    }

    private bool IsOnEdge(PathPoint cell) {
        return cell.x == 0 || cell.z == 0 || cell.x == _width - 1 || cell.z == _length - 1;
    }
    #endregion
}
