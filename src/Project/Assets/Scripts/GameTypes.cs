/// <summary>
/// Shared game constants: structs of int constants (CurrentTermoState, HotspotState,
/// TransitionMode) used like enums, next to real enums for hotspots, scene numbers, swipes and
/// world places. None of them holds state or logic.
/// </summary>
public struct CurrentTermoState
{
    public const int Cold = 0;
    public const int Hot = 1;
}

public enum Hotspot
{
    bosco = 0,
    rovi = 1,
    deserto = 2,
    faro = 3,
    artico = 4,
    grotta = 5,
}

public struct HotspotState
{
    public const int unresolved = 0;
    public const int resolved = 1;
}

/// <summary>
/// Values run from 9 to 38 in blocks of six per place (bosco 9–14, steppa 15–20, mare 21–26, artico
/// 27–32, grotta 33–38), and the members are not listed in value order.
/// </summary>
public enum SceneNumber
{
    boscoPioggia = 12,
    boscoFulmine = 9,
    boscoVento = 14,
    boscoNeve = 10,
    boscoNuvola = 11,
    boscoTermo = 13,
    steppaPioggia = 18,
    steppaFulmine = 15,
    steppaVento = 20,
    steppaNeve = 16,
    steppaNuvola = 17,
    steppaTermo = 19,
    marePioggia = 24,
    mareFulmine = 21,
    mareVento = 26,
    mareNeve = 22,
    mareNuvola = 23,
    mareTermo = 25,
    articoPioggia = 30,
    articoFulmine = 27,
    articoVento = 32,
    articoNeve = 28,
    articoNuvola = 29,
    articoTermo = 31,
    grottaPioggia = 36,
    grottaFulmine = 33,
    grottaVento = 38,
    grottaNeve = 34,
    grottaNuvola = 35,
    grottaTermo = 37,
}

public enum Swipe
{
    None = 0,
    Tap = 1,
    Up = 2,
    Down = 3,
    Left = 4,
    Right = 5,
}

public struct TransitionMode
{
    public const int walkLeft = 0;
    public const int walkRight = 1;
    public const int jump = 2;
}

public enum WorldPlace
{
    bosco = 0,
    /// <summary>
    /// centrale has the same value as bosco, so the two compare equal.
    /// </summary>
    centrale = bosco,
    steppa = 1,
    mare = 2,
    artico = 3,
    grotta = 4,
}
