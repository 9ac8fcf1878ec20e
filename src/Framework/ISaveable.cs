/*
 * Lets an object turn itself into a saved value and restore itself from one, both within a given
 * document.
 */
namespace Framework
{
	public interface ISaveable
	{
		SaveValue Save(SaveDocument document);
		void Load(SaveValue saveValue, SaveDocument document);
	}
}
