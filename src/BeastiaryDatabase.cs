/*
 * Maps each Beastiary enum value to a display name and a multi-line description by using the
 * value's integer as an index into two parallel string arrays.
 */
using UnityEngine;

public class BeastiaryDatabase
{
	/// <summary>
	/// The member order here is the index order of both arrays below, so a new member must go in at
	/// the same position in each array; NEUTRO is 0 and HIDDENVIRUS is 9.
	/// </summary>
	public enum Beastiary
	{
		NEUTRO,  LYMPHO,
		BASO, EOS,
		MONO, BACTERIA,
		ALLERGEN, PARASITE,
		INVASION, HIDDENVIRUS
	}

	/// <summary>
	/// Ten names, one per enum member in the same order; INVASION maps to "Virus".
	/// </summary>
	private readonly string[] BEASTIARY_NAME = 
	{
		"Neutrophils", "Lymphocytes",
		"Basophils", "Eosinophils",
		"Monocytes", "Bacteria",
		"Allergen", "Parasite",
		"Virus", "Hidden Virus"
	};

	/// <summary>
	/// Each description has embedded \n line breaks, with a two-space indent on continued lines, so
	/// the text is wrapped for display before it is shown.
	/// </summary>
	private readonly string[] BEASTIARY_DESC = 
	{
		"- Accounts for 58 percent\n  of the WBCs\n- Lives as basic unit for \n  fighting off bacteria\n",
		"- Is produced in the lymph\n  nodes, with large nucleus\n- Comes in three subtypes:\n  NK, T, and B cells\n- Fights viruses, but can \n  also help in eliminating\n bacteria",
		"- Easily combats allergens\n  with histamines\n- Can fight off parasitic\n  infections as well\n- Was named after the basic\n  dyes that can stain it",
		"- Creates toxins to kill\n  parasites\n- Helps in fighting off\n  allergens as well\n- Also called acidophile\n  because its stains are acidic",
		"- Appears with a bean-shaped\n  nuclei\n- Is the largest type of WBC,\n  dubbed as 'vacuum cleaner'\n",
		"- Usually exist as colonies\n- Many causes infectious\n  diseases\n- Becomes a serious threat to\n  humans when in abnormally\n  large numbers",
		"- Stimulate hypersensitivity\n  as antigens, though\n  technically harmless\n- Vary for each human, as\n  atopy or reacting to only\n  selected antigens are\n  inherited\n- Can cause deadly allergic\n  reactions without immediate\n  immune response",
		"- Infect humans outside\n  (ecto-) and inside\n  (endoparasites) of their\n  bodies\n- Cause diseases such as\n  Malaria\n  (caused by plasmodium)\n  and Enterobiasis\n  (caused by pinworms)",
		"- Infect humans at the\n  cellular level via lysis, with\n  cells breaking open\n  and dying subsequently\n- Can kill weak white blood\n  cells by destroying blood \n  cell integrity\n- Can cause widespread\n  diseases locally (epidemics)\n  or globally (pandemics)",
		"- Have just infiltrated the\n  cell in an impending lysis\n- Can only be discovered by\n  a monocyte\n- Can also be attacked by\n  neutrophils and lymphocytes"
	};

	public string GetBeastiaryName( Beastiary beastiary )
	{
		// A value cast from an int outside 0..9 indexes past the array and throws
		// IndexOutOfRangeException.
		return BEASTIARY_NAME[ (int) beastiary ];
	}

	public string GetBeastiaryDesc( Beastiary beastiary )
	{
		return BEASTIARY_DESC[ (int) beastiary ];
	}
}
