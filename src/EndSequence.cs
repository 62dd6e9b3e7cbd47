using UnityEngine;

public class EndSequence : MonoBehaviour
{
	public delegate void SequenceFinished();

	public SequenceFinished OnSequenceFinished;

	private const float ExplosionInterval = .4f;
    private bool Started;
	private float Timer;

	private RewardFeedbackUI ui;

	/// <summary>
	/// Starts the sequence of ending the game while playing animations
	/// </summary>
	/// <param name="delay">The delay before starting this sequence in seconds</param>
	public void StartSequence(float delay)
	{
		// Delay is in seconds; the UI lookup happens now, while destroying only begins after the
		// delay.
		StartCoroutine(StartInSeconds(delay));

		this.ui = FindObjectOfType<RewardFeedbackUI>();
	}

	/// <summary>
	/// Checks if the interval has passed and destroys a resource block if true
	/// </summary>
	private void Update()
	{
		if (Started)
		{
			if (BaseGrid.Instance.MovesLeft > 0)
			{
				Timer += Time.deltaTime;

				// Subtracting rather than zeroing keeps leftover time, so explosions stay at 0.4 s
				// apart on average even with uneven frames.
				if (Timer > ExplosionInterval)
				{
					Timer -= ExplosionInterval;

					// Raising Moves consumes one leftover move, which is what makes MovesLeft
					// eventually reach zero and end the loop.
					BaseGrid.Instance.Moves += 1;

					// Destroy resource and display reward

					var gridCell = BaseGrid.Instance.DestroyRandomResource();

					var reward = RewardCalculator.CalculateRewardForTurnLeft();
					this.ui.ShowRewardFeedback(reward, gridCell);
                    reward.Use();

					// Track moves usage

					if (reward.Type == ERewardType.Diamond)
                    {
						TrackingDNA.Instance.HardCurrencyFromMovesLeft += reward.Amount;
					}
                    else if (reward.Type == ERewardType.Material)
                    {
						TrackingDNA.Instance.MaterialsFromMovesLeft += reward.Amount;
                    }
                    else if (reward.Type == ERewardType.Energy)
                    {
						TrackingDNA.Instance.EnergyFromMovesLeft += reward.Amount;
                    }
				}
			}
			else
			{
				Started = false;

				// Must have a subscriber, since the delegate is invoked without a null check;
				// afterwards only this component is destroyed.
				OnSequenceFinished();

				Destroy(this);
			}
		}
	}

	/// <summary>
	/// Coroutine that waits a given amount of seconds before actually starting the end game sequence
	/// </summary>
	/// <param name="delay">The delay before starting</param>
	/// <returns></returns>
	private System.Collections.IEnumerator StartInSeconds(float delay)
	{
		yield return new WaitForSeconds(delay);

        Started = true;
	}
}
