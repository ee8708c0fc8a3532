-- pridator's tables. Clients, meters, vouchers, ledger entries and batches come from the vending system.
CREATE TABLE IF NOT EXISTS tbl_client_master (
  tcm_controlid VARCHAR(50) NOT NULL PRIMARY KEY,
  tcm_bankname VARCHAR(100), tcm_accountname VARCHAR(100), tcm_accountnumber VARCHAR(50), tcm_branchcode VARCHAR(20),
  tcm_regno VARCHAR(50), tcm_compname VARCHAR(200), tcm_vatno VARCHAR(50), tcm_contactperson VARCHAR(100),
  tcm_designation VARCHAR(100), tcm_email VARCHAR(200), tcm_mobile VARCHAR(20), tcm_address VARCHAR(500),
  tcm_reference VARCHAR(100), tcm_bankaccount_type VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS tbl_meter_master (
  tmr_meter_number CHAR(11) NOT NULL PRIMARY KEY,
  tmr_controlid VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS tbl_online_vouchers (
  tov_id INT AUTO_INCREMENT PRIMARY KEY,
  tov_batchno VARCHAR(20), tov_meter_number CHAR(11), tov_install_date DATETIME, tov_tariff VARCHAR(50),
  tov_number_of_transaction INT, tov_deb_amount DECIMAL(12,2), tov_vat DECIMAL(12,2), tov_service_charges DECIMAL(12,2),
  tov_cost_of_energy DECIMAL(12,2), tov_unit_sold DECIMAL(12,2), tov_unit_of_measure VARCHAR(20), tov_total DECIMAL(12,2),
  tov_meter_type VARCHAR(50), tov_activation_status VARCHAR(50), tov_activation_rate VARCHAR(20),
  tov_activation_amount DECIMAL(12,2), tov_monthly_rate VARCHAR(20), tov_monthly_amount DECIMAL(12,2),
  tov_percentage_rate VARCHAR(20), tov_percentage_amount DECIMAL(12,2), tov_sub_total DECIMAL(12,2),
  tov_debt_bf DECIMAL(12,2), tov_due DECIMAL(12,2), tov_debt_cf DECIMAL(12,2), tov_ppmcs DECIMAL(12,2),
  createdon DATETIME, createdby VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS tbl_report_master (
  trm_id INT AUTO_INCREMENT PRIMARY KEY,
  trm_report_id VARCHAR(20) NOT NULL,
  createdby VARCHAR(50),
  trm_status INT NOT NULL DEFAULT 0,
  createdon DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS tbl_account_ledger (
  tal_id INT AUTO_INCREMENT PRIMARY KEY,
  tal_date DATETIME, tal_meter_number CHAR(11), tal_batch_no VARCHAR(20), tal_particular VARCHAR(200),
  tal_amount DECIMAL(12,2)
);

CREATE TABLE IF NOT EXISTS tbl_vat_invoices (
  tvi_id INT AUTO_INCREMENT PRIMARY KEY,
  tvi_control_id VARCHAR(50), tvi_batchno VARCHAR(20), tvi_inv_no VARCHAR(50) UNIQUE, tvi_inv_date DATETIME,
  tvi_monthly_incl DECIMAL(12,2), tvi_monthly_excl DECIMAL(12,2), tvi_monthly_vat DECIMAL(12,2),
  tvi_activation_incl DECIMAL(12,2), tvi_activation_excl DECIMAL(12,2), tvi_activation_vat DECIMAL(12,2),
  tvi_comp_name VARCHAR(200), tvi_address VARCHAR(500),
  createdon DATETIME DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS tbl_employee_master (
  tem_userid VARCHAR(50) NOT NULL PRIMARY KEY,
  tem_password VARCHAR(100) NOT NULL,
  tem_name VARCHAR(100)
);

CREATE TABLE IF NOT EXISTS tbl_mail_master (
  tml_id INT AUTO_INCREMENT PRIMARY KEY,
  tml_controlid VARCHAR(50), tml_email VARCHAR(200), tml_batchno VARCHAR(20), tml_status VARCHAR(500),
  createdon DATETIME DEFAULT CURRENT_TIMESTAMP
);
