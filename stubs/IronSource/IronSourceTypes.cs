// Stands in for the IronSource ad mediation SDK's value types: the config singleton, banner size
// and position, errors and rewarded-video placements.
using UnityEngine;

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();

    public void setClientSideCallbacks(bool i_Status)
    {
        Debug.Log("[IronSource] IronSourceConfig.setClientSideCallbacks " + i_Status);
    }
}

public class IronSourceBannerSize
{
    /// <summary>
    /// Only the standard size exists here, unlike the SDK, which also offers large, rectangle and
    /// smart sizes.
    /// </summary>
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

    private readonly string m_Description;

    private IronSourceBannerSize(string i_Description)
    {
        m_Description = i_Description;
    }

    public override string ToString() => m_Description;
}

public enum IronSourceBannerPosition
{
    BOTTOM
}

public class IronSourceError
{
    private readonly int m_Code;
    private readonly string m_Description;

    internal IronSourceError(int i_Code, string i_Description)
    {
        m_Code = i_Code;
        m_Description = i_Description;
    }

    public int getCode() => m_Code;

    public string getDescription() => m_Description;
}

public class IronSourcePlacement
{
    private readonly string m_RewardName;
    private readonly int m_RewardAmount;

    internal IronSourcePlacement(string i_RewardName, int i_RewardAmount)
    {
        m_RewardName = i_RewardName;
        m_RewardAmount = i_RewardAmount;
    }

    public string getRewardName() => m_RewardName;

    public int getRewardAmount() => m_RewardAmount;
}
