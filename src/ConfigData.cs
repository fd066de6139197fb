/*
 * Holds sound, music and notification switches, counters, category values and per-game arrays as
 * one [Serializable] object whose field initializers supply the starting values; DairlyHistoryData
 * stores one day's total and per-category values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ConfigData
{
    public bool _isSoundOn = true;
    public bool _isMusicOn = true;
    public bool _isPushNotificationOn = false;
    public int _heartCount = 5;
    /// <summary>
    /// Defaults to DateTime.Now.Ticks (local time, 100-nanosecond units) taken when the instance is
    /// built, so both timestamp fields start at creation time.
    /// </summary>
    public long _lastTimeHeartGained = DateTime.Now.Ticks;
    public int _level = 1;
    public long _lastTimeNeuronGained = DateTime.Now.Ticks;
    public float _brainPoint = 0;
    public float _victoryPoint = 0;
    public int _brainPointRank = -1;
    public int _neuronPointRank = -1;

    /// <summary>
    /// Each of these int arrays is created with 100 zeroed entries.
    /// </summary>
    public int[] _gScore = new int[100];

    public int[] _gHiScore = new int[100];
    public int[] _gLevel = new int[100];
    public int[] _gExpLevel = new int[100];

    public float _memory = 0.0f;
    public float _consentration = 0.0f;
    public float _observation = 0.0f;
    public float _calcuation = 0.0f;

    public int _memoryPlayCount = 0;
    public int _consentrationPlayCount = 0;
    public int _observationPlayCount = 0;
    public int _calcuationPlayCount = 0;

    public int _neuronTotal = 0;
    public int _trainingCount = 0;

    public string _uniqId = string.Empty;
    public GameDt.AccessType[] _gAccess = new GameDt.AccessType[100];

    public List<DairlyHistoryData> _dairlyHistoryData = new List<DairlyHistoryData>();
}

public class DairlyHistoryData
{
    public DateTime _today;
    public float _valueTotal;
    public float _valueMemory;
    public float _valueCalculation;
    public float _valueObservation;
    public float _valueConsentration;
}
