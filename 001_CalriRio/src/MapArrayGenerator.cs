/*
 * Builds a 20 by 20 grid of strings holding one random walk: "S" marks a random start, each
 * visited cell stores its step number, and "F" marks the end when the walk stops after more than
 * 150 steps. The constructor runs the whole walk through init and generateMap and logs the grid,
 * and getIm then hands out the array, with null for unvisited cells. At each step getHeuristics
 * scores the four neighbours, maxFromIntArray picks the best with random tie-breaking, and
 * nextPath recurses once per step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MapArrayGenerator {
    #region Data Members

    /// <summary>
    /// Indexed [x, y] by a Vector2's components, with x bounded by MAX_ROWS and y by MAX_COLS.
    /// </summary>
    string[,] im;

    private int numRow;
    private int numCol;

    public static int MAX_ROWS = 20;
    public static int MAX_COLS = 20;

    public static int MAX_LENGTH = 300;
    public static int MIN_LENGTH = 150;

    private Vector2 startingPosition;

    #endregion

    #region Constructor

    public MapArrayGenerator() {
        init();
        PrintMap();
    }

    #endregion

    #region Methods

    private void init() {
        numRow = MAX_ROWS;
        numCol = MAX_COLS;
        im = new string[numRow, numCol];
        startingPosition = getRandomStartingPosition();
        generateMap();
    }

    private void generateMap() {
        setStringToMap("S", startingPosition);
        nextPath(startingPosition, -1, 0);
    }

    // directions: (0 - Left, 1 - Up, 2 - Right, 3 - Down)
    private int[] getHeuristics(Vector2 pos, int lastDirection) {
        // Index order is Left, Up, Right, Down. Directions that leave the grid keep a score of
        // -1000, below any cell inside it.
        int[] h = new int[] { -1000, -1000, -1000, -1000 };
        Vector2 left = new Vector2(pos.x - 1, pos.y);
        Vector2 up = new Vector2(pos.x, pos.y + 1);
        Vector2 right = new Vector2(pos.x + 1, pos.y);
        Vector2 down = new Vector2(pos.x, pos.y - 1);

        // Only in-grid neighbours are scored. In-grid scores run from -100 to 17, so an
        // out-of-grid direction, left at -1000, is never chosen.
        if(pos.x - 1 >= 0) {
            h[0] = getHeuristicForPositionBasedOnNumSurroundings(left);
            // Repeating the previous direction adds 0, 1 or 2, because the int overload of
            // Random.Range excludes its upper bound, so straight runs win ties against turns more
            // often.
            if(lastDirection == 0) {
                h[0] += UnityEngine.Random.Range(0, 3);
            }
        }

        if(pos.y + 1 < MAX_COLS) {
            h[1] = getHeuristicForPositionBasedOnNumSurroundings(up);
            if(lastDirection == 1) {
                h[1] += UnityEngine.Random.Range(0, 3);
            }
        }

        if(pos.x + 1 < MAX_ROWS) {
            h[2] = getHeuristicForPositionBasedOnNumSurroundings(right);
            if(lastDirection == 2) {
                h[2] += UnityEngine.Random.Range(0, 3);
            }
        }

        if(pos.y - 1 >= 0) {
            h[3] = getHeuristicForPositionBasedOnNumSurroundings(down);
            if(lastDirection == 3) {
                h[3] += UnityEngine.Random.Range(0, 3);
            }
        }
        
        return h;
    }

    // returns -100 if position does not meet certain conditions
    private int getHeuristicForPositionBasedOnNumSurroundings(Vector2 pos) {
        // A neighbour scores 15 only when it is unvisited and has 0, 3 or 4 unvisited cells around
        // it, and any score of 15 or more clears the stop threshold of 5 in nextPath.
        if(im[(int)pos.x, (int)pos.y] != null || numEmptySurrounding(pos) == 1 || numEmptySurrounding(pos) == 2) {
            return -100;
        } else {
            return 15;
        }
    }

    // each path chooses a new position to path to, then runs this function on that position and depth+1
    public void nextPath(Vector2 lastPos, int dir, int depth) {
        int[] heur = getHeuristics(lastPos, dir);
        int max = maxFromIntArray(heur);

        // finish the path when no good neighbour is left or it is long enough
        if(heur[max] <= 5 || depth >= MAX_LENGTH) {
            // When the stop condition holds but depth is 150 or less, the walk is forced on into
            // its best neighbour, even one scored -100. If that cell already holds a number, the
            // recursion returns there without writing an "F".
            if(depth > MIN_LENGTH) {
                im[(int)lastPos.x, (int)lastPos.y] = "F";  // Final
                return;
            }
        }
        // The start cell already holds "S", so the walk steps past it without overwriting it. Any
        // other filled cell ends the walk.
        if(im[(int)lastPos.x, (int)lastPos.y] != null) {
            if(im[(int)lastPos.x, (int)lastPos.y] == ("S")) {
                nextPath(getNextPositionBasedOnDirection(lastPos, max), max, depth + 1);
            } else {
                return;
            }
        } else {
            // The step number is written before recursing, so later steps see this cell as
            // occupied.
            im[(int)lastPos.x, (int)lastPos.y] = depth.ToString();
            nextPath(getNextPositionBasedOnDirection(lastPos, max), max, depth + 1);
        }
    }

    // checks surrounding available nodes
    private bool[] nextEmpty(Vector2 pos) {
        bool[] e = new bool[4] {
            false, false, false, false
        };
        if (isEmpty(new Vector2(pos.x - 1, pos.y))) {
            e[0] = true;
        }
        if (isEmpty(new Vector2(pos.x, pos.y + 1))) {
            e[1] = true;
        }
        if (isEmpty(new Vector2(pos.x + 1, pos.y))) {
            e[2] = true;
        }
		if (isEmpty(new Vector2(pos.x, pos.y - 1))) {
            e[3] = true;
        }
        return e;
    }

    /// <summary>
    /// Counts the in-grid, unvisited cells among the four neighbours; cells outside the grid count
    /// as filled. For example, an unvisited corner cell whose two in-grid neighbours are empty
    /// gives 2.
    /// </summary>
    private int numEmptySurrounding(Vector2 pos) {
        bool[] surrou = nextEmpty(pos);
        int count = 0;

        for (int i = 0; i < surrou.Length; i++) {
            if (surrou[i]) {
                count += 1;
            }
        }
        return count;
    }

    // checks if a position is empty
    private bool isEmpty(Vector2 testPos) {
        if(testPos.x >= 0 && testPos.y >= 0 && testPos.x < MAX_ROWS && testPos.y < MAX_COLS) {
            if(im[(int)testPos.x, (int)testPos.y] == null) {
                return true;
            }
        }
        return false;
    }

    // directions: (0 - Left, 1 - Up, 2 - Right, 3 - Down)
    private Vector2 getNextPositionBasedOnDirection(Vector2 pos, int dir) {
        // Any value other than 0 to 3 yields (-1, -1).
        if (dir == 0) {
            return new Vector2(pos.x - 1, pos.y);
        } else if (dir == 1) {
            return new Vector2(pos.x, pos.y + 1);
        } else if (dir == 2) {
            return new Vector2(pos.x + 1, pos.y);
        } else if (dir == 3) {
            return new Vector2(pos.x, pos.y - 1);
        } else {
            return new Vector2(-1, -1);
        }
    }

    private void setStringToMap(string s, Vector2 pos) {
        im[(int)pos.x, (int)pos.y] = s;
    }

    private void setIntToMap(int i, Vector2 pos) {
        setStringToMap(i.ToString(), pos);
    }

    #endregion

    #region Utility Methods

    private Vector2 getRandomStartingPosition() {
        // Row and column are each drawn from 0 to 18, because the int overload of Random.Range
        // excludes its upper bound.
        return new Vector2(UnityEngine.Random.Range(0, MAX_ROWS - 1), UnityEngine.Random.Range(0, MAX_COLS - 1));
    }

    private Vector2 getRandomStartingPosition(Vector2 min, Vector2 max) {
        return new Vector2(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y));
    }

    public string[,] getIm() {
        return im;
    }

	// max from an array of 4 ints
	// if there are equal max numbers, returns a random max number
	// used to determine which direction a path should take
	private static int maxFromIntArray(int[] arr) {
        // max collects every index tied with the current best. For scores {15, -100, 15, -1000} it
        // ends as [0, 2], and one of those two is returned at random.
        List<int> max = new List<int>();
        int maxIndex = 0;
        max.Add(maxIndex);
        for (int i = 1; i < arr.Length; i++) {
            if (arr[i] > arr[maxIndex]) {
                max.Clear();
                maxIndex = i;
                max.Add(i);
            } else if (arr[i] == arr[maxIndex]) {
                max.Add(i);
            }
        }
		
		return max[UnityEngine.Random.Range(0, max.Count)];
    }

    // prints out a map to the console
    public void PrintMap() {
        string str = string.Empty;
        for (int row = 0; row < MAX_ROWS; row++) {
            for (int col = 0; col < MAX_COLS; col++) {
                // Empty or null cells print as a space. Each cell is followed by " | ", and each x
                // row ends with a newline.
                string s = (im[row, col] == string.Empty || im[row, col] == null) ? " " : im[row, col];
                str = str + s + " | ";
            }
            str += "\n";
        }
        Debug.Log(str);
    }

    #endregion
}
