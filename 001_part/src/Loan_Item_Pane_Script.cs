/*
 * A row in the finances screen's loan list. When selected, it finds its own position among the
 * screen's active loan panes by matching company_loan_index and passes that position to the
 * screen's SelectActiveLoan.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Loan_Item_Pane_Script : MonoBehaviour
{
    public Image pane_background_image;
    public TextMeshProUGUI loan_type_text;
    public TextMeshProUGUI loan_amount_text;
    public TextMeshProUGUI loan_maturity_text;
    public TextMeshProUGUI loan_interest_text;

    public Finances_Screen_Script finances_screen_script_link;
    public Company_Manager company_manager_link;
    /// <summary>
    /// Defaults to -5 until the pane is bound to a company loan, and SelectLoanPane compares this
    /// value against every listed pane.
    /// </summary>
    public int company_loan_index = -5;


    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void SelectLoanPane()
    {
        // If no pane in active_loan_panes matches, -5 is passed on to SelectActiveLoan.
        int selected_index = -5;

        for(int i = 0; i < finances_screen_script_link.active_loan_panes.Count; i++)
        {
            if (finances_screen_script_link.active_loan_panes[i].GetComponent<Loan_Item_Pane_Script>().company_loan_index
                == company_loan_index) { selected_index = i; i = 500; }
        }

        // The argument is a list position, not the loan index: a pane whose loan index is 7,
        // sitting second in the list, passes 1.
        finances_screen_script_link.SelectActiveLoan(selected_index);
    }


}
