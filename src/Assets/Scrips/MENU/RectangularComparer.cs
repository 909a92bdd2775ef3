using System.Collections.Generic;

//Sorts team indices by the points column of the league table (index, played, won, drawn, lost, points), most points first
public class RectangularComparer : IComparer<int> {

	private int[,] leagueTable;

	public RectangularComparer(int[,] leagueTable) {
		this.leagueTable = leagueTable;
	}

	public int Compare(int teamA, int teamB) {
		return leagueTable[teamB, 5].CompareTo(leagueTable[teamA, 5]);
	}
}
