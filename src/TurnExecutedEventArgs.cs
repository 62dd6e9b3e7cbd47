/*
 * Wraps a list of blocks as Chain, set only at construction.
 */
using System.Collections.Generic;


public class TurnExecutedEventArgs {
	public TurnExecutedEventArgs(List<IBlock> chain) {
		this.Chain = chain;
	}

	public List<IBlock> Chain { get; private set; }
}
