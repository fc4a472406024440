/// <summary>
/// Ranking payload: per-user sort entries by class, level and score, plus distribution rows holding
/// ten double values for sections 10 through 100, each row tied to a class, level and date string.
/// </summary>
public class toc_data_testsystem_rank{

    public toc_data_testsystem_sorts[] usersorts;

    public toc_data_testsystem_rankdata[] normalDistributions;

}

public class toc_data_testsystem_sorts {
    public int Id;
    public int UserId;
    public int m_class;
    public int m_level;
    public int m_score;
    public int Sort;
    public string SortDate;
}

public class toc_data_testsystem_rankdata{
    public int Id;
    public int m_class;
    public int m_level;
    public string DataDate;
    public double Section_10;
    public double Section_20;
    public double Section_30;
    public double Section_40;
    public double Section_50;
    public double Section_60;
    public double Section_70;
    public double Section_80;
    public double Section_90;
    public double Section_100;
}
