/*
 * Declares a callback shape that reports progress for an id and hands a bool to its callback.
 */
using System;
using UnityEngine;

namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
