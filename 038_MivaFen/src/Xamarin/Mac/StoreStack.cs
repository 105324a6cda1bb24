/*
 * Maps a non-negative integer to one byte by checking ranges in ascending order. Some ranges index
 * one of sixteen static byte arrays after subtracting the range's first value. Other ranges return
 * the constant 2, and everything past the last range returns 0. Because each test assumes the
 * earlier ones failed, the order of the tests is part of the mapping. The arrays must be populated
 * before ResolveImage is called, or the lookup dereferences a null field.
 */
namespace MivaFen.Xamarin.Mac
{
	internal partial class StoreStack
	{
		/// <summary>
		/// Covers inputs 0–6655, so it needs 6656 entries.
		/// </summary>
		private static byte[] nodePosition;
		/// <summary>
		/// Covers 6656–13311, indexed from 0 after subtracting 6656.
		/// </summary>
		private static byte[] childLog;
		/// <summary>
		/// Covers only the 64 inputs 19904–19967.
		/// </summary>
		private static byte[] childMessage;
		/// <summary>
		/// This array and the ten after it each cover one consecutive block of 8192 inputs, from
		/// 40960 through 131071.
		/// </summary>
		private static byte[] versionDisposed;
		private static byte[] urlCount;
		private static byte[] currentSyncObject;
		private static byte[] handlerDisposed;
		private static byte[] timerCache;
		private static byte[] sessionAvailable;
		private static byte[] timerMap;
		private static byte[] rootQuery;
		private static byte[] activeTimer;
		private static byte[] managerList;
		private static byte[] dataCache;
		/// <summary>
		/// Covers 194560–196607, which is 2048 entries.
		/// </summary>
		private static byte[] captionCount;
		/// <summary>
		/// Covers 917504–918015, which is 512 entries.
		/// </summary>
		private static byte[] containerHandle;
		/// <summary>
		/// A negative argument passes the first test and indexes nodePosition with a negative
		/// index, which throws IndexOutOfRangeException.
		/// </summary>
		internal static byte ResolveImage(int nodePosition)
		{
			byte result;
			if (nodePosition <= 6655)
			{
				result = StoreStack.nodePosition[nodePosition];
			}
			else
			{
				if (nodePosition <= 13311)
				{
					result = StoreStack.childLog[nodePosition - 6656];
				}
				else
				{
					// Inputs 13312–19903 have no table and yield 2.
					if (nodePosition <= 19903)
					{
						result = 2;
					}
					else
					{
						// For example, 19930 fails the two earlier tests and returns
						// childMessage[19930 - 19904], which is childMessage[26].
						if (nodePosition <= 19967)
						{
							result = StoreStack.childMessage[nodePosition - 19904];
						}
						else
						{
							if (nodePosition <= 40959)
							{
								result = 2;
							}
							else
							{
								// For example, 50000 fails the tests up to 49151 and reads
								// urlCount[50000 - 49152], which is urlCount[848].
								if (nodePosition <= 49151)
								{
									result = StoreStack.versionDisposed[nodePosition - 40960];
								}
								else
								{
									if (nodePosition <= 57343)
									{
										result = StoreStack.urlCount[nodePosition - 49152];
									}
									else
									{
										if (nodePosition <= 65535)
										{
											result = StoreStack.currentSyncObject[nodePosition - 57344];
										}
										else
										{
											if (nodePosition <= 73727)
											{
												result = StoreStack.handlerDisposed[nodePosition - 65536];
											}
											else
											{
												if (nodePosition <= 81919)
												{
													result = StoreStack.timerCache[nodePosition - 73728];
												}
												else
												{
													if (nodePosition <= 90111)
													{
														result = StoreStack.sessionAvailable[nodePosition - 81920];
													}
													else
													{
														if (nodePosition <= 98303)
														{
															result = StoreStack.timerMap[nodePosition - 90112];
														}
														else
														{
															if (nodePosition <= 106495)
															{
																result = StoreStack.rootQuery[nodePosition - 98304];
															}
															else
															{
																if (nodePosition <= 114687)
																{
																	result = StoreStack.activeTimer[nodePosition - 106496];
																}
																else
																{
																	if (nodePosition <= 122879)
																	{
																		result = StoreStack.managerList[nodePosition - 114688];
																	}
																	else
																	{
																		if (nodePosition <= 131071)
																		{
																			result = StoreStack.dataCache[nodePosition - 122880];
																		}
																		else
																		{
																			// From 131072 through 192093, this test and the five
																			// after it all return 2, so the split into subranges
																			// does not change the result.
																			if (nodePosition <= 173791)
																			{
																				result = 2;
																			}
																			else
																			{
																				if (nodePosition <= 177977)
																				{
																					result = 2;
																				}
																				else
																				{
																					if (nodePosition <= 178205)
																					{
																						result = 2;
																					}
																					else
																					{
																						if (nodePosition <= 183969)
																						{
																							result = 2;
																						}
																						else
																						{
																							if (nodePosition <= 191456)
																							{
																								result = 2;
																							}
																							else
																							{
																								if (nodePosition <= 192093)
																								{
																									result = 2;
																								}
																								else
																								{
																									// The lower bound is needed because earlier tests
																									// stop at 192093. Without it, 192094–194559 would
																									// index captionCount with a negative offset. For
																									// example, 195000 reads captionCount[440].
																									if (nodePosition >= 194560 && nodePosition <= 196607)
																									{
																										result = StoreStack.captionCount[nodePosition - 194560];
																									}
																									else
																									{
																										// Also catches 192094–194559 after the range test
																										// above fails, so 193000 yields 2.
																										if (nodePosition <= 201546)
																										{
																											result = 2;
																										}
																										else
																										{
																											// 201547–205743 also yields 2; anything above 205743
																											// falls through to the test below.
																											if (nodePosition <= 205743)
																											{
																												result = 2;
																											}
																											else
																											{
																												// Both bounds are needed, since every value above
																												// 205743 reaches this test. For example, 917600
																												// reads containerHandle[96].
																												if(nodePosition >= 917504 && nodePosition <= 918015)
																												{
																													result = StoreStack.containerHandle[nodePosition - 917504];
																												}
																												else
																												{
																													// Covers 205744–917503 and everything above 918015,
																													// so 300000 yields 0.
																													result = 0;
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return result;
		}
	}
}
