// PENDING (ServerTime) and LOADING (DailyChallengeSystem) name the same state: the request is in flight.
public enum CONNECTION_STATE { PENDING, LOADING = PENDING, SUCCESS, FAILED }
