/*
 * Implementers expose a read-only Location and SubLocation from the db namespace.
 */
using ralriro.belterio.db;

public interface ILocationContainer {
	Location location { get; }
	SubLocation subLocation { get; }
}
