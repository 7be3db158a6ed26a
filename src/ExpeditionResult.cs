/*
 * Result types returned when an expedition is claimed.
 */
using System.Collections.Generic;

public interface IExpeditionResult {
}

public class IrrelevantExpeditionResult : IExpeditionResult {
}

public class UpgradeExpeditionResult : IExpeditionResult {
	public Dictionary<Card, Card> upgrades;
}
