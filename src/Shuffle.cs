using UnityEngine;

public static class Shuffle
{
    #region PublicInterfaces
    private const int MAX_ARRAY_CNT = 20;

    //0~length-1 인덱스를 셔플한 array를 리턴
    public static int[] ShuffleIndex(int length)
	{
		int[] ints = new int[length];
		SetContinuousData(0, ref ints);
		ShuffleData(ref ints);

		return ints;
    }

    //start~end-1 인덱스를 셔플한 array를 리턴
    public static int[] ShuffleIndex(int start, int end)
	{
		// end must not be below start; a negative length throws.
		int length = end - start;
		int[] ints = new int[length];
		SetContinuousData(start, ref ints);
		ShuffleData(ref ints);

		return ints;
    }

    //start~end 데이터 생성 후 셔플하여 리턴
    public static int[] ShuffleData(int start, int end)
    {
        int interval = 1;
        int length = end - start;

        // Equal bounds return two copies of start rather than an empty array.
        if (length == 0)
        {
            return new int[] { start, end };
        }

        // Caps output at 20 values with an integer step: 0..100 gives step 5, values 0,5,...,95.
        if (length > MAX_ARRAY_CNT)
        {
            interval = length / MAX_ARRAY_CNT;
            length = MAX_ARRAY_CNT;
        }

        int[] ints = new int[length];
        SetContinuousData(start, ref ints, interval);
        ShuffleData(ref ints);

        return ints;
    }

    //start~end 데이터 생성(interval) 후 셔플하여 리턴
    public static int[] ShuffleData(int start, int end, int interval)
	{
		// Division drops the remainder: 0..10 step 3 gives 0,3,6.
		int length = (end - start) / interval;
		int[] ints = new int[length];
		SetContinuousData(start, ref ints, interval);
		ShuffleData(ref ints);

		return ints;
    }

	//float 형에서도 사용하실수 있도록 추가
	public static float[] ShuffleData(float start, float end, float interval)
	{
		int length = (int)((end - start) / interval);
		float[] floats = new float[length];
		SetContinuousData(start, ref floats, interval);
		ShuffleData(ref floats);

		return floats;
    }
    #endregion

    #region PrivateInterfaces
    private static void SetContinuousData(int start, ref int[] data, int interval = 1)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = start + i * interval;
        }
    }

	//float 형에서도 사용하실수 있도록 추가
	private static void SetContinuousData(float start, ref float[] data, float interval = 1.0f)
	{
		for (int i =0;i < data.Length;i++)
		{
			data[i] = start + i * interval;
		}
	}

    /// <summary>
    /// Swaps each slot with a random slot at or after it, so every order is equally likely;
    /// Range's exclusive upper bound keeps index inside the array.
    /// </summary>
    private static void ShuffleData(ref int[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            int tmpValue = data[i];
            int index = Random.Range(i, data.Length);
            data[i] = data[index];
            data[index] = tmpValue;
        }
    }

	//float 형에서도 사용하실수 있도록 추가
	private static void ShuffleData(ref float[] data)
	{
		for (int i =0;i < data.Length;i++)
		{
			float tmpValue = data[i];
			int index = Random.Range(i,data.Length);
			data[i] = data[index];
			data[index] = tmpValue;
		}
	}
    #endregion
}
