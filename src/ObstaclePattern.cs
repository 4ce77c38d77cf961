/*
 * A serializable obstacle sequence, played in order, that ObstacleRepository may pick while the
 * elapsed time lies between startTime and endTime inclusive.
 */
using UnityEngine;

[System.Serializable]
public class ObstaclePattern {

	public enum ObstaceNameType{
		/// <summary>
		/// Members after oEmpty take consecutive numbers, so inserting one in the middle shifts the
		/// stored values of every member after it.
		/// </summary>
		oEmpty = 0,
		hBoxSlideDown,
		hBoxSlideMiddleToDown,
		hBoxSlideMiddleToUp,
		hBoxSlideUp,
		eLavaDropOn,
		eLavaDropOff,
		eSlideFromDownOn,
		eSlideFromDownOff,
		eSlideFromUpOn,
		eSlideFromUpOff,
		xSlitSlideDown,
		xSlitSlideMiddleToDown,
		xSlitSlideMiddleToUp,
		xSlitSlideUp,
		lSwitchBallDownSparkDown,
		lSwitchBallDownSparkUp,
		lSwitchBallUpSparkUp,
		lSwitchBallUpSparkDown,
		mSwitchTwoSparkCenter,
		mSwitchTwoSparkSides,
		mRotatingCubesUp,
		mRotatingCubesRight,
		mRotatingColumnUp,
		mRotatingColumnRight,
		mRotatingColumnDown,
		mRotatingColumnLeft,
		hVerticalLasersLeft,
		hVerticalLasersRight,
		uWalkerRobotBegin,
		uRobotDown,
		uRobotMiddleToDown,
		uRobotMiddleToUp,
		uRobotUp,
		uWalkerRobotEnd,
		TutorialStopPoint,
		TutorialSection,
		oEmptyWithEnergy,
		WeakerSlitSlideDown,
		WeakerSlitSlideUp
	}

	public float startTime;
	public ObstaceNameType[] obstacles;
	public float endTime = 1.0f;
}
