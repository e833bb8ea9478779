/// <summary>
/// Outcome codes numbered 0 to 8 with no gaps.
/// </summary>
public struct EsitoHotspot
{
    /// <summary>Lo scontro va liscio</summary>
    public const int esitoBase = 0;

    /// <summary>Il MeteoHero commenta con "..."</summary>
    public const int esitoDeluso = 1;

    /// <summary>Il MeteoHero commenta con ciuff ciuff</summary>
    public const int esitoImbarazzato = 2;

    /// <summary>Il MeteoHero non fa molto di diverso dal comportamento base</summary>
    public const int noPower = 3;

    /// <summary>Le forbici di Nuvola faranno sorridere i bambini</summary>
    public const int forbici = 4;

    /// <summary>Nonostante il potere di Termo il ghiaccio è sempre ghiaccio ...</summary>
    public const int ghiaccio = 5;

    public const int fulminato = 6;

    /// <summary>Vento lascia partire una scoreggia</summary>
    public const int scoreggia = 7;

    /// <summary>Lo Scontro diventa epico</summary>
    public const int drago = 8;
}

/// <summary>
/// The values match CurrentTermoState: freddo equals Cold (0) and caldo equals Hot (1).
/// </summary>
public struct TermoPower
{
    // Termo ha speso il potere Freddo
    public const int freddo = 0;

    // Termo ha speso il potere Caldo
    public const int caldo = 1;
}
