/*
 * Rolls random rewards with Unity's Random for rubble, opened containers and turns left over. Each
 * method starts from a None Reward and picks a type and amount from fixed odds, research bonuses
 * read through ResearchConfigManager, and the current level's AdditionalValues[1]. It returns the
 * reward without paying it; paying out is left to Reward.Use.
 */
using UnityEngine;

public static class RewardCalculator
{
    public static Reward CalculateRubbleReward(int rubbleLevel)
    {
        Reward resultReward = new Reward();

        // The chance grows with rubble level and research percent: level 2 with a diamond research
        // Value1 of 20 gives 0.03*2*1.2 = 0.072. The material chance is built the same way from
        // the Mining research.
        float diamondProbability = 0.03f*rubbleLevel*(1 + ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Diamond).Value1 / 100f);
        float materialProbability = 0.03f*rubbleLevel*
                                    (1 + ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Mining).Value1 / 100f);

        // One roll serves both bands: a value up to diamondProbability gives a diamond, up to the
        // sum of both gives material, and anything above gives nothing. Once the sum reaches 1,
        // None no longer occurs.
        float value = Random.value;
        //Diamond
        if (value <= diamondProbability)
        {
            resultReward.Type = ERewardType.Diamond;
            resultReward.Amount = 1;
        } //Rare Material
        else if (value <= diamondProbability + materialProbability)
        {
            resultReward.Type = ERewardType.Material;
            resultReward.Resource = ResourceManager.GetBlockTypeByAsteroidType(BaseGrid.CurrentLevel.AsteroidType);
            // Truncated to int, so an AdditionalValues[1] of 130 yields 6, and values below 20
            // yield 0.
            resultReward.Amount = (int) (BaseGrid.CurrentLevel.AdditionalValues[1]*0.05f);
        } //Nothing
        else
        {
            resultReward.Type = ERewardType.None;
            resultReward.Resource = EBlockType.Empty;
            resultReward.Amount = 0;
        }

        return resultReward;
    }

    public static Reward CalculateContainerReward(bool canGetDiamonds)
    {
        Reward resultReward = new Reward();

        int[] baseEnergy = new[] {1, 2, 3, 5};
        int[] baseDiamond = new[] {3, 4, 5, 9};
        float[] baseMaterial = new[] {0.05f, 0.07f, 0.09f, 0.16f};

        // Research percentages for double and triple payouts. Value1 20 and Value2 10 give a
        // triple below 0.1 and a double below 0.3 on the next roll.
        float container2Bonus = ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Container).Value1/100f;
        float container3Bonus = ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Container).Value2/100f;


        float rand = Random.value;
        int multiplier = 1;
        if (rand < container3Bonus)
        {
            multiplier = 3;
        }
        else if (rand < container3Bonus + container2Bonus)
        {
            multiplier = 2;
        }

        rand = Random.value;
        // Tier odds are 10% for tier 3, 20% for tier 2, 30% for tier 1 and 40% for tier 0; the
        // tier indexes the three base tables.
        int index = 0;
        if (rand < 0.1f)
        {
            index = 3;
        }
        else if (rand < 0.3f)
        {
            index = 2;
        }
        else if (rand < 0.6f)
        {
            index = 1;
        }

        // Integer Random.Range excludes its maximum, so the cast takes 0 to 2, or 1 to 2 when
        // diamonds are not allowed.
        ERewardType resultType = (ERewardType) Random.Range(canGetDiamonds ? 0 : 1, 3);

        if (resultType == ERewardType.Energy)
        {
            int energyAmount = baseEnergy[index]*multiplier;
            if (EnergyManager.Instance.CanAddEnergy(energyAmount))
            {
                resultReward.Type = ERewardType.Energy;
                resultReward.Resource = EBlockType.Empty;
                resultReward.Amount = energyAmount;
            }
            else
            {
                // If the energy won't fit, the type is re-rolled (to Material when diamonds are
                // not allowed). The following if blocks then
                // fill the reward, so their order after the energy block matters.
                resultType = canGetDiamonds && Random.value < 0.5f ? ERewardType.Diamond : ERewardType.Material;
            }
        }
        if (resultType == ERewardType.Material)
        {
            resultReward.Type = ERewardType.Material;
            resultReward.Resource = ResourceManager.GetBlockTypeByAsteroidType(BaseGrid.CurrentLevel.AsteroidType);
            resultReward.Amount = (int) (BaseGrid.CurrentLevel.AdditionalValues[1]*baseMaterial[index]*multiplier);
        }
        if (resultType == ERewardType.Diamond)
        {
            resultReward.Type = ERewardType.Diamond;
            resultReward.Resource = EBlockType.Diamond;
            // Example: tier 3 with a double payout gives 9*2 = 18 diamonds, or 5*2 = 10 energy in
            // the energy branch.
            resultReward.Amount = baseDiamond[index]*multiplier;
        }
        return resultReward;
    }
    public static Reward CalculateRewardForTurnLeft()
    {
        Reward resultReward = new Reward();

        // Same flow as the container roll, without tiers or multipliers and with diamonds always
        // allowed. Energy is 1 if it fits, material is 5% of AdditionalValues[1], and a diamond
        // reward is 1.
        ERewardType resultType = (ERewardType)Random.Range(0, 3);

        if (resultType == ERewardType.Energy)
        {
            if (EnergyManager.Instance.CanAddEnergy(1))
            {
                resultReward.Type = ERewardType.Energy;
                resultReward.Resource = EBlockType.Empty;
                resultReward.Amount = 1;
            }
            else
            {
                resultType = Random.value < 0.5f ? ERewardType.Diamond : ERewardType.Material;
            }
        }
        if (resultType == ERewardType.Material)
        {
            resultReward.Type = ERewardType.Material;
            resultReward.Resource = ResourceManager.GetBlockTypeByAsteroidType(BaseGrid.CurrentLevel.AsteroidType);
            resultReward.Amount = (int)(BaseGrid.CurrentLevel.AdditionalValues[1] * 0.05f);
        }
        if (resultType == ERewardType.Diamond)
        {
            resultReward.Type = ERewardType.Diamond;
            resultReward.Resource = EBlockType.Diamond;
            resultReward.Amount = 1;
        }

        return resultReward;
    }
}
