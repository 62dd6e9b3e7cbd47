/*
 * Describes what advances a tutorial step. It is either a game action with arguments, or a board
 * move of at least a given chain length and block type, optionally from a set start block.
 * ConditionIsMet compares this required condition with one built from what just happened.
 */
using UnityEngine;

public class TutorialStepCondition {

	public ETutorialStepConditionType Type {
		get;
		private set;
	}
    public EGameAction GameAction {
        get;
        private set;
    }

    public object[] Args {
        get;
        private set;
    }

    public int ChainLength {
        get;
        private set;
    }

    public EBlockType ChainType {
        get;
        private set;
    }

    public Point2? StartBlock {
        get;
        private set;
    }

	public TutorialStepCondition(EGameAction gameAction, params object[] args) {
        Type=ETutorialStepConditionType.GameAction;
		GameAction=gameAction;
        Args=args;
	}
    public TutorialStepCondition(int chainLength, EBlockType chainType, Point2? startBlock=null) {
        Type=ETutorialStepConditionType.BoardMove;
        ChainLength=chainLength;
        ChainType=chainType;
        StartBlock=startBlock;
    }

    /// <summary>
    /// The check follows this instance's Type and reads the matching fields of the tested
    /// condition.
    /// </summary>
    public bool ConditionIsMet(TutorialStepCondition condition) {
        switch (Type) {
            case ETutorialStepConditionType.GameAction:
                return ConditionIsMet(condition.GameAction, condition.Args);
            case ETutorialStepConditionType.BoardMove:
                return ConditionIsMet(condition.ChainLength, condition.ChainType, condition.StartBlock);
        }
        return false;
    }

    private bool ConditionIsMet(EGameAction checkGameAction, object[] checkArgs) {
        if (Type!=ETutorialStepConditionType.GameAction) 
            return false;
        if (GameAction!=checkGameAction) 
            return false;
        if (Args.Length!=checkArgs.Length)
            return false;
        // Arguments match only when their runtime types are equal and Equals holds, so an int 1
        // and a long 1 differ.
        for (int i=0; i<checkArgs.Length; i++) {
            if (checkArgs[i].GetType()!=Args[i].GetType() || !checkArgs[i].Equals(Args[i]))
                return false;
        }
        return true;
    }
    private bool ConditionIsMet(int chainLength, EBlockType chainType, Point2? startBlock) {
        if (Type!=ETutorialStepConditionType.BoardMove) 
            return false;
        // Longer chains pass: requiring 3 and testing 4 of the same type matches, and a null
        // StartBlock accepts any start.
        return chainLength>=ChainLength && ChainType==chainType && (StartBlock==null || StartBlock.Value.X==startBlock.Value.X && StartBlock.Value.Y==startBlock.Value.Y);
    }

    /// <summary>
    /// The start block is left out of the text.
    /// </summary>
    public override string ToString() {
        switch (Type) {
            case ETutorialStepConditionType.GameAction:
                return string.Format("{0}", GameAction);
            case ETutorialStepConditionType.BoardMove:
                return string.Format("chainLength={0}, chainType={1}", ChainLength, ChainType.ToString());
        }
        return base.ToString();
    }
}
