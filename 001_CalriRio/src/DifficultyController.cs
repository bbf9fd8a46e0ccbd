/// <summary>
/// The difficulty of the next game's waves: a starting budget for DifficultyGenerator that grows
/// by a step every wave.
/// </summary>
public static class DifficultyController {
    #region Variables
    private const int EASY_BASE = 100;
    private const int EASY_STEP = 50;
    private const int HARD_BASE = 600;
    private const int HARD_STEP = 150;

    public static int baseDifficulty { get; private set; }
    public static int difficultyStep { get; private set; }
    #endregion //Variables

    #region Constructors
    static DifficultyController() {
        SetEasy();
    }
    #endregion //Constructors

    #region Methods
    public static void SetEasy() {
        baseDifficulty = EASY_BASE;
        difficultyStep = EASY_STEP;
    }

    public static void SetHard() {
        baseDifficulty = HARD_BASE;
        difficultyStep = HARD_STEP;
    }

    /// <summary>
    /// Between easy and hard, the same for the same seed.
    /// </summary>
    public static void SetRandomDifficulty(int seed) {
        baseDifficulty = RandomUtils.Range(seed, EASY_BASE, HARD_BASE + 1);
        difficultyStep = RandomUtils.Range(seed, EASY_STEP, HARD_STEP + 1);
    }

    /// <summary>
    /// The budget of a wave (1 = first).
    /// </summary>
    public static int GetWaveDifficulty(int wave) {
        return baseDifficulty + difficultyStep * (wave - 1);
    }
    #endregion //Methods
} //DifficultyController
