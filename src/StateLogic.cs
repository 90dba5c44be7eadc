/// <summary>
/// Numeric states of a row of cells; each state wraps around at the cyclic count.
/// </summary>
public class StateLogic
{
	private int[] states;
	private int cyclic;

	public StateLogic(int[] initial)
	{
		states = initial;
	}

	/// <summary>
	/// States run 0 to count - 1.
	/// </summary>
	public void setCyclic(int count)
	{
		cyclic = count;
	}

	public int getState(int i)
	{
		return states[i];
	}

	public void increment(int i)
	{
		states[i] = (states[i] + 1) % cyclic;
	}

	public bool compareStates(int[] target)
	{
		if (target.Length != states.Length)
			return false;
		for (int i = 0; i < states.Length; i++)
			if (states[i] != target[i])
				return false;
		return true;
	}
}
